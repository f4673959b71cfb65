namespace Devart.SytaTor.FindInvalidObjects
{
	/// <summary>
	/// The connection to search and the databases to select; null Databases leaves the connection's own database.
	/// </summary>
	public class InvalidObjectsRequest
	{
		public IDataConnection Connection { get; set; }

		public string[] Databases { get; set; }
	}
}
