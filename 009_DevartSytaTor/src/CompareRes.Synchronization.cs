/*
 * Supplies the texts of the database synchronization wizard. These cover the additional scripts
 * page with its before and after groups, the output page that saves or opens the script, the
 * summary page with its action plan and warnings tabs, the dependencies page, and the form that
 * changes source and target. Before and after options come in pairs with identical literals, yet
 * each is its own property, so either text can change alone. All getters return constants and keep
 * no state.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the synchronization wizard pages.
	/// </summary>
	public static partial class CompareRes
	{
		/// <summary>
		/// Returns the same caption as the Before property below. The embedded and external pairs
		/// differ only by the group they belong to, not by their text.
		/// </summary>
		public static string DatabaseSynchronizationAdditionalScriptsPage_cbIsUseEmbeddedScriptAfter_Properties_Caption
		{
			get { return "Use the script below"; }
		}

		public static string DatabaseSynchronizationAdditionalScriptsPage_cbIsUseEmbeddedScriptBefore_Properties_Caption
		{
			get { return "Use the script below"; }
		}

		public static string DatabaseSynchronizationAdditionalScriptsPage_cbIsUseExternalScriptAfter_Properties_Caption
		{
			get { return "Use the script file"; }
		}

		public static string DatabaseSynchronizationAdditionalScriptsPage_cbIsUseExternalScriptBefore_Properties_Caption
		{
			get { return "Use the script file"; }
		}

		public static string DatabaseSynchronizationAdditionalScriptsPage_chkIncludeUseAfter_Properties_Caption
		{
			get { return "Include USE database"; }
		}

		public static string DatabaseSynchronizationAdditionalScriptsPage_chkIncludeUseBefore_Properties_Caption
		{
			get { return "Include USE database"; }
		}

		public static string DatabaseSynchronizationAdditionalScriptsPage_gbAfter_Text
		{
			get { return "Scripts to execute after:"; }
		}

		public static string DatabaseSynchronizationAdditionalScriptsPage_gbBefore_Text
		{
			get { return "Scripts to execute before:"; }
		}

		public static string DatabaseSynchronizationOutputPage_btScriptsFolderStructure_Text
		{
			get { return "Folder Structure..."; }
		}

		/// <summary>
		/// This text has no article before timestamp, unlike the report dialog's "Append a
		/// timestamp to the file name", so the two literals are not interchangeable.
		/// </summary>
		public static string DatabaseSynchronizationOutputPage_chkAppendTimestamp_Properties_Caption
		{
			get { return "Append timestamp to the file name"; }
		}

		public static string DatabaseSynchronizationOutputPage_chkOpenFolder_Properties_Caption
		{
			get { return "Open the folder after saving"; }
		}

		public static string DatabaseSynchronizationOutputPage_chkOpenScriptInEditor_Properties_Caption
		{
			get { return "Open the script in the editor"; }
		}

		public static string DatabaseSynchronizationOutputPage_chkRefreshAfter_Properties_Caption
		{
			get { return "Compare again after synchronization"; }
		}

		public static string DatabaseSynchronizationOutputPage_rbOpenScriptInEditor_Properties_Caption
		{
			get { return "Open the synchronization script in the internal editor"; }
		}

		public static string DatabaseSynchronizationOutputPage_rbSaveToFile_Properties_Caption
		{
			get { return "Save the script to a file"; }
		}

		public static string DatabaseSynchronizationSummaryPage_lbPlanHeader_Text
		{
			get { return "Actions the synchronization will take:"; }
		}

		/// <summary>
		/// A format string with two arguments, {0} first and {1} second, each wrapped in &lt;b&gt;
		/// tags. For example, 3 and 10 give "&lt;b&gt;3&lt;/b&gt; of &lt;b&gt;10&lt;/b&gt; objects
		/// included in synchronization".
		/// </summary>
		public static string DatabaseSynchronizationSummaryPage_lbSyncObjectsInfo_Text
		{
			get { return "<b>{0}</b> of <b>{1}</b> objects included in synchronization"; }
		}

		public static string DatabaseSynchronizationSummaryPage_tpActionPlan_Text
		{
			get { return "Action Plan"; }
		}

		public static string DatabaseSynchronizationSummaryPage_tpActionPlan_Tooltip
		{
			get { return "The actions of the synchronization script"; }
		}

		public static string DatabaseSynchronizationSummaryPage_tpWarnings_Text
		{
			get { return "Warnings"; }
		}

		public static string DatabaseSynchronizationSummaryPage_tpWarnings_Tooltip
		{
			get { return "What to check before synchronizing"; }
		}

		public static string SchemaSynchronizationDependenciesPage_lbDescription_Text
		{
			get { return "The objects below depend on the objects chosen for synchronization or are needed by them. Choose the ones to include."; }
		}

		/// <summary>
		/// The form's OK and Cancel captions carry no ampersand.
		/// </summary>
		public static string DatabaseComparisonDestinationForm_btCancel_Text
		{
			get { return "Cancel"; }
		}

		public static string DatabaseComparisonDestinationForm_btOk_Text
		{
			get { return "OK"; }
		}

		public static string DatabaseComparisonDestinationForm_this_Text
		{
			get { return "Change Source and Target"; }
		}
	}
}
