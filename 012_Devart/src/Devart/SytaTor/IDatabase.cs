namespace Devart.SytaTor
{
	/// <summary>
	/// A database as an object of a server: its name, its connection and what the server it lives on supports.
	/// </summary>
	public interface IDatabase : IDbObject
	{
		IServerInformation ServerInformation { get; }
	}
}
