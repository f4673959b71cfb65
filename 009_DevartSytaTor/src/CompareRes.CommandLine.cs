/*
 * Supplies fixed English captions for the command-line settings editors of comparisons, scripts
 * folders and snapshots. Each is a read-only static property of the partial CompareRes class that
 * returns the same literal on every call. None of these texts carries an ampersand, so the labels
 * that show them get no access keys.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Names of the comparison command-line editor's attributes and choices.
	/// </summary>
	public static partial class CompareRes
	{
		/// <summary>
		/// Changing a returned text changes the caption everywhere that property is read.
		/// </summary>
		public static string ComparisonCommandLineSettingsEditor_ComparisonProject
		{
			get { return "Comparison project"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ComparisonOptions
		{
			get { return "Comparison options"; }
		}

		public static string ComparisonCommandLineSettingsEditor_Report
		{
			get { return "Report"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ReportFormat
		{
			get { return "Report format"; }
		}

		/// <summary>
		/// The four choice texts for this setting are the ReportIncludeObjects properties further
		/// down.
		/// </summary>
		public static string ComparisonCommandLineSettingsEditor_ReportIncludeObjects
		{
			get { return "Include objects"; }
		}

		public static string ComparisonCommandLineSettingsEditor_AppendTimestampReport
		{
			get { return "Append timestamp to the report file name"; }
		}

		public static string ComparisonCommandLineSettingsEditor_IncludeComparisonSettings
		{
			get { return "Include comparison settings"; }
		}

		public static string ComparisonCommandLineSettingsEditor_IncludeSyncWarnings
		{
			get { return "Include synchronization warnings"; }
		}

		public static string ComparisonCommandLineSettingsEditor_IncludeSyncScript
		{
			get { return "Include synchronization script"; }
		}

		/// <summary>
		/// These captions cover report details, several of them data-specific, such as per-column
		/// difference counts and the objects' data.
		/// </summary>
		public static string ComparisonCommandLineSettingsEditor_ScriptStyle
		{
			get { return "Script differences style"; }
		}

		public static string ComparisonCommandLineSettingsEditor_IncludeDifferencesPerColumns
		{
			get { return "Include the number of differences per column"; }
		}

		public static string ComparisonCommandLineSettingsEditor_IncludeObjectsData
		{
			get { return "Include the data of the objects"; }
		}

		public static string ComparisonCommandLineSettingsEditor_HideUnmodifiedColumns
		{
			get { return "Hide unmodified columns"; }
		}

		public static string ComparisonCommandLineSettingsEditor_Source
		{
			get { return "Source"; }
		}

		public static string ComparisonCommandLineSettingsEditor_Target
		{
			get { return "Target"; }
		}

		public static string ComparisonCommandLineSettingsEditor_Synchronization
		{
			get { return "Synchronization"; }
		}

		public static string ComparisonCommandLineSettingsEditor_SynchronizationFile
		{
			get { return "Synchronization script file"; }
		}

		public static string ComparisonCommandLineSettingsEditor_SynchronizationOptions
		{
			get { return "Synchronization options"; }
		}

		/// <summary>
		/// The log file, objects filter and arguments file captions only label values the user
		/// supplies; no path or filter is held here.
		/// </summary>
		public static string ComparisonCommandLineSettingsEditor_LogFile
		{
			get { return "Log file"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ObjectsFilter
		{
			get { return "Objects filter"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ArgumentsFile
		{
			get { return "Arguments file"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ErrorCode
		{
			get { return "Stop on an error"; }
		}

		public static string ComparisonCommandLineSettingsEditor_Execute
		{
			get { return "Execute the script on the target"; }
		}

		/// <summary>
		/// Choice texts for the object-inclusion setting: all objects, differing objects, objects
		/// selected for synchronization, or filtered objects.
		/// </summary>
		public static string ComparisonCommandLineSettingsEditor_ReportIncludeObjects_All_Text
		{
			get { return "All objects"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ReportIncludeObjects_Diff_Text
		{
			get { return "Objects with differences"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ReportIncludeObjects_SelectForSync_Text
		{
			get { return "Objects selected for synchronization"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ReportIncludeObjects_Filtered_Text
		{
			get { return "Filtered objects"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ReportType_Excel_Text
		{
			get { return "Excel"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ReportType_Html_Text
		{
			get { return "HTML"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ReportType_Xml_Text
		{
			get { return "XML"; }
		}

		public static string ComparisonCommandLineSettingsEditor_ReportType_XmlForExcel_Text
		{
			get { return "XML for Excel"; }
		}

		/// <summary>
		/// The CSV name has no counterpart among the four formats the schema comparison report
		/// dialog offers.
		/// </summary>
		public static string ComparisonCommandLineSettingsEditor_ReportType_Csv_Text
		{
			get { return "CSV"; }
		}

		/// <summary>
		/// The scripts folder and snapshot editors each have their own Connection, Database and
		/// Password properties with the same text, so one editor can be reworded without touching
		/// the other.
		/// </summary>
		public static string ScriptsfolderCommandLineSettingsEditor_Connection
		{
			get { return "Connection"; }
		}

		public static string ScriptsfolderCommandLineSettingsEditor_Database
		{
			get { return "Database"; }
		}

		/// <summary>
		/// This is only the caption of a password field; no password value is held here.
		/// </summary>
		public static string ScriptsfolderCommandLineSettingsEditor_Password
		{
			get { return "Password"; }
		}

		public static string ScriptsfolderCommandLineSettingsEditor_Path
		{
			get { return "Scripts folder"; }
		}

		public static string ScriptsfolderCommandLineSettingsEditor_IncludeData
		{
			get { return "Include the tables' data"; }
		}

		public static string ScriptsfolderCommandLineSettingsEditor_ClearFolder
		{
			get { return "Clear the folder first"; }
		}

		public static string SnapshotCommandLineSettingsEditor_Connection
		{
			get { return "Connection"; }
		}

		public static string SnapshotCommandLineSettingsEditor_Database
		{
			get { return "Database"; }
		}

		public static string SnapshotCommandLineSettingsEditor_Password
		{
			get { return "Password"; }
		}

		public static string SnapshotCommandLineSettingsEditor_File
		{
			get { return "Snapshot file"; }
		}

		public static string SnapshotCommandLineSettingsEditor_Compress
		{
			get { return "Compress the file"; }
		}
	}
}
