using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A place in a script an error points at: the script's moniker and the span.
	/// </summary>
	public class ScriptLocation
	{
		public ScriptLocation(string moniker, TextSpan span)
		{
			Moniker = moniker;
			Span = span;
		}

		public string Moniker { get; }

		public TextSpan Span { get; }
	}
}
