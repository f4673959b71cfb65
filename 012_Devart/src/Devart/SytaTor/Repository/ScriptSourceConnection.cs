/*
 * Carries a script's text and location, both fixed at construction. It also holds settable parse
 * options and a map of default owner names by object type, which starts empty.
 */
namespace Devart.SytaTor.Repository
{
	public class ScriptSourceConnection : IScriptSourceConnection
	{
		public ScriptSourceConnection(string text, ILocation location)
		{
			Text = text;
			Location = location;
		}

		public string Text { get; }

		public ILocation Location { get; }

		public StartParseRule StartRule { get; set; }

		public IServerInformation ServerInformation { get; set; }

		public ISqlScriptState ScriptState { get; set; }

		public System.Collections.Generic.IDictionary<DbObjectType, string> DefaultOwners { get; } = new System.Collections.Generic.Dictionary<DbObjectType, string>();
	}
}
