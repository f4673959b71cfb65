namespace Devart.SytaTor
{
	/// <summary>
	/// The session a script is read in: the ANSI_QUOTES mode, the current database and user, the server.
	/// </summary>
	public interface ISqlScriptState
	{
		bool AnsiQuotes { get; }

		string Database { get; }

		string User { get; }

		IServerInformation ServerInformation { get; }
	}
}
