namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Reads a server's models for a repository, through the readers its reader provider chooses.
	/// </summary>
	public interface IServerObjectMapper
	{
		IServerReaderProvider ReaderProvider { get; set; }
	}
}
