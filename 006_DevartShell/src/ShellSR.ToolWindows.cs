namespace Devart.Shell
{
	/// <summary>
	/// The captions of the studio shell's tool windows.
	/// </summary>
	public static partial class ShellSR
	{
		public static string PropertyBrowserCaption
		{
			get { return "Properties"; }
		}

		public static string FindReplaceCaption
		{
			get { return "Find and Replace"; }
		}

		public static string FindResultsCaption
		{
			get { return "Find Results"; }
		}
	}
}
