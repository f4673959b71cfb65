using System.Collections.Generic;
using Devart.SytaTor.Parser;

namespace Devart.SytaTor
{
	public class ScriptSourceConnection : IScriptSourceConnection
	{
		public ScriptSourceConnection(string text, ScriptLocation location)
		{
			Text = text;
			Location = location;
		}

		public string Text { get; }

		public ScriptLocation Location { get; }

		public ISqlScriptState ScriptState { get; set; }

		public StartParseRule StartRule { get; set; }

		public IServerInformation ServerInformation { get; set; }

		public IDictionary<DbObjectType, string> DefaultOwners { get; } = new Dictionary<DbObjectType, string>();
	}
}
