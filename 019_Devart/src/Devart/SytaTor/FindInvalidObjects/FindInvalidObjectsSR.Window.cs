/*
 * Fixed English texts for the Find Invalid Objects window: the command and tool window captions,
 * tooltips, the database selection popup and the prompts shown while analyzing. Each property
 * returns the same literal on every call.
 */
namespace Devart.SytaTor.FindInvalidObjects
{
	public static partial class FindInvalidObjectsSR
	{
		/// <summary>
		/// Tooltip for the button that opens the database selection.
		/// </summary>
		public static string DatabasesView_btShowBeakFormToolTip
		{
			get { return "Select databases"; }
		}

		public static string FeatureManual
		{
			// The <href> tags wrap the word Analyze for the control that shows this text;
			// FindInvalidObjectsViewInformationText returns the identical string.
			get { return "Select a connection and databases, then click <href>Analyze</href> to find invalid objects."; }
		}

		public static string FindInvalidObjectsCommandText
		{
			get { return "Find Invalid Objects"; }
		}

		public static string FindInvalidObjectsCommandToolTip
		{
			get { return "Find objects that reference objects that do not exist"; }
		}

		public static string FindInvalidObjectsProgressTitle
		{
			get { return "Finding invalid objects..."; }
		}

		public static string FindInvalidObjectsToolWindow
		{
			get { return "Find Invalid Objects"; }
		}

		/// <summary>
		/// This caption matches the word inside the &lt;href&gt; tags of the manual text.
		/// </summary>
		public static string FindInvalidObjectsViewAnalizeCommandText
		{
			get { return "Analyze"; }
		}

		public static string FindInvalidObjectsViewInformationText
		{
			get { return "Select a connection and databases, then click <href>Analyze</href> to find invalid objects."; }
		}

		public static string FindInvalidObjectsViewSaveCommandLineCommandText
		{
			get { return "Save Command Line"; }
		}

		public static string FindInvalidObjectsViewScriptAsAlterCommandText
		{
			get { return "Script as ALTER"; }
		}

		public static string FindInvalidObjectsViewScriptAsDropCommandText
		{
			get { return "Script as DROP"; }
		}

		public static string InvalidObjectSqlViewerExportCaption
		{
			get { return "Export to CSV"; }
		}

		public static string NoneInvalidObjectsFound
		{
			get { return "No invalid objects were found."; }
		}

		/// <summary>
		/// Labels for the database popup's three actions: select all, refresh and clear all.
		/// </summary>
		public static string SelectDatabasesPopupControl_lbCheckAll_Text
		{
			get { return "Select all"; }
		}

		public static string SelectDatabasesPopupControl_lbRefresh_Text
		{
			get { return "Refresh"; }
		}

		public static string SelectDatabasesPopupControl_lbUncheckAll_Text
		{
			get { return "Clear all"; }
		}

		public static string WantToStopAnalyzing
		{
			get { return "The search is still running. Do you want to stop it?"; }
		}
	}
}
