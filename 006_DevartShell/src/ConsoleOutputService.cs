using System;

namespace Devart.Shell
{
	/// <summary>
	/// The output panes of a shell without an output window: each line goes to the console.
	/// </summary>
	public sealed class ConsoleOutputService : IOutputService
	{
		public static readonly ConsoleOutputService Instance = new ConsoleOutputService();

		public void OutputString(string paneName, string text, bool activate)
		{
			Console.Out.WriteLine(text);
		}

		public void OutputErrorString(string paneName, string text, IError error)
		{
			Console.Out.WriteLine(text);
		}

		public void BeginGroup(string paneName, string text, bool activate)
		{
			Console.Out.WriteLine(text);
		}

		public void EndGroup(string paneName, string text, bool activate)
		{
			Console.Out.WriteLine(text);
		}

		/// <summary>
		/// The console always shows its last line.
		/// </summary>
		public void SetScroll(string paneName, bool scroll)
		{
		}
	}
}
