/*
 * Returns the descriptions shown for the attributes of the comparison command-line editor. They
 * cover report contents, options that differ from the defaults, the synchronization output file,
 * an arguments file, the two styles of script differences, and the filter of the snapshot file
 * dialog. Every getter returns a constant literal, and none depends on another.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Descriptions (tool tips) of the comparison command-line editor's attributes.
	/// </summary>
	public static partial class CompareSR
	{
		public static string CmdLineDescAppendTimestampReport
		{
			get { return "Adds the date and time to the name of the report file."; }
		}

		public static string CmdLineDescIncludeComparisonSettings
		{
			get { return "Adds the comparison settings to the report."; }
		}

		public static string CmdLineDescIncludeSyncWarnings
		{
			get { return "Adds the synchronization warnings to the report."; }
		}

		public static string CmdLineDescIncludeSyncScript
		{
			get { return "Adds the synchronization script to the report."; }
		}

		public static string CmdLineDescIncludeDifferencesPerColumns
		{
			get { return "Adds the number of differences in each column to the report."; }
		}

		public static string CmdLineDescIncludeObjectsData
		{
			get { return "Adds the records of the objects that differ to the report."; }
		}

		public static string CmdLineDescHideUnmodifiedColumns
		{
			get { return "Leaves the columns without differences out of the report's records."; }
		}

		public static string ComparisonCommandLineSettingsEditor_ComparisonOptionsDescription
		{
			get { return "The comparison options that differ from the defaults."; }
		}

		public static string ComparisonCommandLineSettingsEditor_Synchronization
		{
			get { return "The synchronization options that differ from the defaults."; }
		}

		public static string ComparisonCommandLineSettingsEditor_SynchronizationFile
		{
			get { return "The file the synchronization script is saved to."; }
		}

		public static string ComparisonCommandLineSettingsEditor_ArgumentsFileDescription
		{
			get { return "A file holding the arguments of the command, one a line."; }
		}

		public static string ComparisonCommandLineSettingsEditor_ScriptDiffsStyle_RemovedAddedLines_Text
		{
			get { return "Removed and added lines"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ScriptDiffsStyle_CrossedOutWords_Text
		{
			get { return "Crossed-out words"; }
		}

		/// <summary>
		/// A file dialog filter made of description|pattern pairs split by the bar. It yields two
		/// choices: Schema snapshot files with *.snap, and All files with *.*. Adding a choice
		/// needs both a description and a pattern, or the pairs shift out of step.
		/// </summary>
		public static string SnapshotFilesFilter
		{
			get { return "Schema snapshot files (*.snap)|*.snap|All files (*.*)|*.*"; }
		}
	}
}
