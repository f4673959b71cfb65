using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The statements of a synchronization, in the order they run, and the script text they make.
	/// </summary>
	public class SynchronizationScript
	{
		public SynchronizationScript(IList<string> statements, string text)
		{
			Statements = statements;
			Text = text;
		}

		public IList<string> Statements { get; }

		public string Text { get; }

		/// <summary>
		/// True when the script changes nothing: the header and footer alone.
		/// </summary>
		public bool IsEmpty { get; set; }
	}
}
