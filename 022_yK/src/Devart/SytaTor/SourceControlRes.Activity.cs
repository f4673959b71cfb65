/*
 * Holds fixed captions for the change lists' buttons, columns and messages, each returned as a
 * constant string by a static property.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the controls of the source-control document's change lists.
	/// </summary>
	internal static partial class SourceControlRes
	{
		/// <summary>
		/// An ampersand marks the next letter as the access key, O here and E in Expand All; a
		/// literal ampersand would have to be doubled.
		/// </summary>
		public static string ActivityView_barButtonItemCollapseAll_Caption
		{
			get { return "C&ollapse All"; }
		}

		public static string ActivityView_barButtonItemExpandAll_Caption
		{
			get { return "&Expand All"; }
		}

		public static string ActivityView_barButtonItemHistory_Caption
		{
			get { return "View Changes &History"; }
		}

		public static string ActivityView_barButtonItemRefresh_Caption
		{
			get { return "&Refresh"; }
		}

		public static string ActivityView_barButtonItemSettings_Caption
		{
			get { return "&Settings"; }
		}

		public static string ActivityView_btnAssociateTask_Text
		{
			get { return "&Associate with Work Items"; }
		}

		public static string ActivityView_btnCommit_Text
		{
			get { return "&Commit"; }
		}

		public static string ActivityView_btnGetLatest_Text
		{
			get { return "&Get Latest"; }
		}

		public static string ActivityView_btnMerge_Text
		{
			get { return "M&erge"; }
		}

		/// <summary>
		/// Get Local and Get Remote take L and R as access keys, keeping them apart from Get
		/// Latest's G.
		/// </summary>
		public static string ActivityView_btnTakeMine_Text
		{
			get { return "Get &Local"; }
		}

		public static string ActivityView_btnTakeTheirs_Text
		{
			get { return "Get &Remote"; }
		}

		public static string ActivityView_btnUndo_Text
		{
			get { return "&Undo"; }
		}

		/// <summary>
		/// Several columns share the captions Name and Owner, but each grid has its own property,
		/// so one can be renamed alone.
		/// </summary>
		public static string ActivityView_colCommitName_Caption
		{
			get { return "Name"; }
		}

		public static string ActivityView_colCommitOwner_Caption
		{
			get { return "Owner"; }
		}

		public static string ActivityView_colConflictChangeType_Caption
		{
			get { return "Change Type"; }
		}

		public static string ActivityView_colConflictName_Caption
		{
			get { return "Name"; }
		}

		public static string ActivityView_colConflictOwner_Caption
		{
			get { return "Owner"; }
		}

		public static string ActivityView_colConflictType_Caption
		{
			get { return "Type"; }
		}

		public static string ActivityView_colGetLatestName_Caption
		{
			get { return "Name"; }
		}

		public static string ActivityView_colGetLatestOwner_Caption
		{
			get { return "Owner"; }
		}

		public static string ActivityView_lbNoObjects_Text
		{
			// The <href>…</href> pair marks the words shown as a link, so a translation must keep
			// both tags around the clickable text.
			get { return "There are no changes in objects. Click <href>Refresh</href> to update view."; }
		}

		public static string ActivityView_lbSendErrors_Text
		{
			// Uses the same tag pair around the link words; the sentence is fixed and takes no
			// placeholders.
			get { return "To investigate the problem, <href>please send the files</href> to Devart."; }
		}

		/// <summary>
		/// All three check columns are captioned Check, with one property for each list.
		/// </summary>
		public static string ActivityView_repositoryCommitCheckEdit_Caption
		{
			get { return "Check"; }
		}

		public static string ActivityView_repositoryConflictCheck_Caption
		{
			get { return "Check"; }
		}

		public static string ActivityView_repositoryGetLatestCheck_Caption
		{
			get { return "Check"; }
		}
	}
}
