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
	}
}
