namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Script text as a model source, parsed from StartRule.
	/// </summary>
	public interface IScriptSourceConnection : IDbObjectSourceConnection
	{
		string Text { get; }

		ILocation Location { get; }

		StartParseRule StartRule { get; set; }

		/// <summary>
		/// The session the script is read in (ANSI_QUOTES, the current database).
		/// </summary>
		ISqlScriptState ScriptState { get; set; }
	}
}
