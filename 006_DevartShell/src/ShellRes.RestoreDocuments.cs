/*
 * Fixed English texts for the Restore Documents options page, one read-only property per label;
 * the ampersand in the interval label marks its access key.
 */
namespace Devart.Shell
{
	/// <summary>
	/// The texts of the Restore Documents options page.
	/// </summary>
	public static partial class ShellRes
	{
		public static string RestoreDocumentsOptionsPage_lbRestoreSettings_Text
		{
			get { return "General"; }
		}

		public static string RestoreDocumentsOptionsPage_lbAutosaveInterval_Text
		{
			get { return "&Save restore information every"; }
		}

		public static string RestoreDocumentsOptionsPage_lbMin_Text
		{
			get { return "min"; }
		}

		public static string RestoreDocumentsOptionsPage_lbRestorableDocuments_Text
		{
			get { return "Restorable File Types"; }
		}
	}
}
