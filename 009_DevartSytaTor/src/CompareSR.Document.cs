/*
 * Supplies the texts the comparison document shows: its empty and canceled states, synchronization
 * results, load and save errors, and the captions of its preview window and source/target panel.
 * Several texts carry {n} placeholders for string.Format, which throws FormatException if fewer
 * arguments are passed than the highest index needs.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The comparison document's texts.
	/// </summary>
	public static partial class CompareSR
	{
		public static string ObjectsExcludedByFilter
		{
			get { return "All objects are excluded by the filter."; }
		}

		public static string ComparisonDocument_LinkText1
		{
			// The <href=name>…</href> tags wrap the clickable words. The link names restart and
			// change recur unchanged in LinkText1 and LinkText3, and change alone appears in
			// LinkText2.
			get { return "The comparison was canceled. <href=restart>Refresh</href> the comparison or <href=change>change</href> its settings."; }
		}

		public static string ComparisonDocument_LinkText2
		{
			get { return "<href=change>Set up the comparison</href> to see its results."; }
		}

		public static string ComparisonDocument_LinkText3
		{
			get { return "No results. <href=restart>Refresh</href> the comparison or <href=change>change</href> its settings."; }
		}

		public static string ComparisonSyncFailed
		{
			get { return "The synchronization failed."; }
		}

		public static string GeneratedScriptOpenedIn
		{
			// This text has no placeholder and no closing punctuation, so whatever names the
			// target has to be joined on after it. SyncToTheFile is built the same way.
			get { return "The generated script is opened in"; }
		}

		public static string SyncToTheFile
		{
			get { return "Synchronization script saved to the file"; }
		}

		public static string ComparisonDocumentCannotBeReaden
		{
			get { return "The comparison document cannot be read."; }
		}

		public static string InvalidCompareDocumentFile
		{
			get { return "The comparison document '{0}' is invalid (line {1})."; }
		}

		public static string ComparisonDocumentOldFormat
		{
			get { return "The comparison document was saved in an older format; some settings were not read."; }
		}

		public static string ComparisonLoadingFailed
		{
			get { return "The comparison cannot be loaded: {0}"; }
		}

		public static string InvalidCompareDocumentFileUnknown
		{
			get { return "The comparison document '{0}' does not name its source and target."; }
		}

		public static string CantCloseWhenWizardOpen
		{
			get { return "The document cannot be closed while its wizard is open."; }
		}

		public static string DocumentCannotBeSaved
		{
			get { return "The document cannot be saved while the comparison is running."; }
		}

		public static string ComparisonDocument_AskStopOperation
		{
			get { return "The comparison or synchronization is still running. Stop it and close the document?"; }
		}

		public static string SchemaComparisonPreviewWindow
		{
			get { return "Schema Comparison Preview"; }
		}

		public static string SourceTargetPanelSmall_lbSource_Text
		{
			get { return "Source"; }
		}

		public static string SourceTargetPanelSmall_lbTarget_Text
		{
			get { return "Target"; }
		}
	}
}
