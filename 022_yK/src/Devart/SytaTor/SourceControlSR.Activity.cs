/*
 * Provides the change view's captions, format strings for its list titles and output lines,
 * confirmation and warning questions, and the header tooltip's labels.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the source-control document's change lists, its messages and its header panel.
	/// </summary>
	internal static partial class SourceControlSR
	{
		public static string ActivityViewCaption
		{
			get { return "Changes"; }
		}

		public static string ActivityView_CancelledText
		{
			// As in the other view messages, the <href> tags mark Refresh as a link inside the
			// text.
			get { return "The operation was canceled. Click <href>Refresh</href> to update view."; }
		}

		public static string ActivityView_FailedText
		{
			get { return "The operation failed. See the Error List for details. Click <href>Refresh</href> to update view."; }
		}

		/// <summary>
		/// Filled through string.Format with the selected count first and then the total: 3 and 10
		/// give Local changes (3 of 10 selected). The remote and conflict titles take the same two
		/// values.
		/// </summary>
		public static string LocalChangesTitle
		{
			get { return "Local changes ({0} of {1} selected)"; }
		}

		public static string RemoteChangesTitle
		{
			get { return "Remote changes ({0} of {1} selected)"; }
		}

		public static string ConflictsTitle
		{
			get { return "Conflicts ({0} of {1} selected)"; }
		}

		public static string StaticData
		{
			get { return "Static Data"; }
		}

		public static string EnterCommentString
		{
			get { return "Enter a comment for the commit"; }
		}

		public static string PleaseEnterComment
		{
			get { return "Please enter a comment for the commit."; }
		}

		public static string NoObjectsMarkedForCommit
		{
			get { return "No objects are selected for commit."; }
		}

		public static string NoObjectsMarkedForGetLatest
		{
			get { return "No objects are selected for get latest."; }
		}

		public static string NoObjectsMarkedForUndo
		{
			get { return "No objects are selected for undo."; }
		}

		public static string NoObjectsMarkedForConflict
		{
			get { return "No conflicts are selected."; }
		}

		public static string SourceControlUndoWarning
		{
			get { return "The local changes of the selected objects will be lost. Do you want to continue?"; }
		}

		public static string WarningOperationCanCauseLossOfData
		{
			get { return "The operation can cause loss of data in the tables. Do you want to continue?"; }
		}

		/// <summary>
		/// Started, done, failed and canceled are lowercase, so they read as the end of a sentence
		/// rather than as titles.
		/// </summary>
		public static string SourceControlStarted
		{
			get { return "started"; }
		}

		public static string SourceControlDone
		{
			get { return "done"; }
		}

		public static string SourceControlFailed
		{
			get { return "failed"; }
		}

		public static string SourceControlCanceled
		{
			get { return "canceled"; }
		}

		public static string SourceControlOutput
		{
			// The placeholders are out of numeric order, so arguments go by index, not by where
			// they appear: (Sales, srv1, Commit, done) gives Commit of the database 'Sales' on
			// srv1 done.
			get { return "{2} of the database '{0}' on {1} {3}."; }
		}

		public static string Dedicated
		{
			get { return "Dedicated"; }
		}

		public static string Shared
		{
			get { return "Shared"; }
		}

		public static string TopPanelToolTipTitle
		{
			get { return "Source Control"; }
		}

		/// <summary>
		/// These tooltip labels end in a colon and a space, so a value can be appended with no
		/// separator of its own.
		/// </summary>
		public static string TopPanelToolTipDevelopmentModel
		{
			get { return "Development model: "; }
		}

		public static string TopPanelToolTipVcType
		{
			get { return "Source control system: "; }
		}

		public static string TopPanelToolTipVcFolder
		{
			get { return "Folder: "; }
		}

		public static string TopPanelToolTipVcBranch
		{
			get { return "Branch: "; }
		}

		public static string TopPanelToolTipRepositoryName
		{
			get { return "Repository: "; }
		}

		/// <summary>
		/// Caption and text of the confirmation that lists the objects the selection depends on.
		/// </summary>
		public static string DependenciesConfirmationCaption
		{
			get { return "Dependent Objects"; }
		}

		public static string DependenciesConfirmationText
		{
			get { return "The selected objects depend on the objects below. They will be included in the operation."; }
		}
	}
}
