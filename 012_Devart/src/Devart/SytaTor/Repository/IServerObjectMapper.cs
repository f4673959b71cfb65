namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Reads a server database through the readers its reader provider chooses.
	/// </summary>
	public interface IServerObjectMapper : IObjectMapper
	{
		IServerReaderProvider ReaderProvider { get; set; }
	}
}
