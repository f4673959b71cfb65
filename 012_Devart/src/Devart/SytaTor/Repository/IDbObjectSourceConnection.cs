namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// A source object models are loaded from, with the server whose dialect its text follows.
	/// </summary>
	public interface IDbObjectSourceConnection
	{
		IServerInformation ServerInformation { get; set; }
	}
}
