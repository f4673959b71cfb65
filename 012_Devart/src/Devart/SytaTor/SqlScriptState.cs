/*
 * Holds an immutable script state: whether ANSI quotes are on, the current database and user, and
 * optional server information. The three-argument constructor leaves the server information null.
 */
namespace Devart.SytaTor
{
	public class SqlScriptState : ISqlScriptState
	{
		public SqlScriptState(bool ansiQuotes, string database, string user)
			: this(ansiQuotes, database, user, null)
		{
		}

		public SqlScriptState(bool ansiQuotes, string database, string user, IServerInformation serverInformation)
		{
			AnsiQuotes = ansiQuotes;
			Database = database;
			User = user;
			ServerInformation = serverInformation;
		}

		public bool AnsiQuotes { get; }

		public string Database { get; }

		public string User { get; }

		public IServerInformation ServerInformation { get; }
	}
}
