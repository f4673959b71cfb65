/*
 * Holds texts for the source-control commands and their tooltips, the database menu entries, the
 * link wizard's pages and outcomes, and the questions and errors shown while linking.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of database source control.
	/// </summary>
	internal static partial class SourceControlSR
	{
		public static string ChangesHistoryCmdText
		{
			get { return "View Changes History"; }
		}

		public static string ChangesHistoryCmdToolTip
		{
			get { return "Show the history of the linked database's changes"; }
		}

		/// <summary>
		/// Command texts and tooltips come in pairs, named CmdText and CmdToolTip.
		/// </summary>
		public static string CommitCmdText
		{
			get { return "Commit"; }
		}

		public static string CommitCmdToolTip
		{
			get { return "Commit the database's changes to source control"; }
		}

		/// <summary>
		/// Menu entries that open a dialog end with an ellipsis; those that act at once, such as
		/// unlinking, do not.
		/// </summary>
		public static string DbDatabase_LinkDatabaseCmdText
		{
			get { return "Link Database to Source Control..."; }
		}

		public static string DbDatabase_LinkUnlinkStaticDataCmdText
		{
			get { return "Link/Unlink Static Data..."; }
		}

		public static string DbDatabase_SourceControlMenuCmdText
		{
			get { return "Source Control"; }
		}

		public static string DbDatabase_UnlinkDatabaseCmdText
		{
			get { return "Unlink Database from Source Control"; }
		}

		public static string EditLinkCmdText
		{
			get { return "Edit Link..."; }
		}

		public static string GetLatestCmdText
		{
			get { return "Get Latest"; }
		}

		public static string GetLatestCmdToolTip
		{
			get { return "Apply the latest changes from source control to the database"; }
		}

		public static string NewSourceControlDocumentCmdText
		{
			get { return "Show Source Control Manager"; }
		}

		public static string NewSourceControlDocumentCmdToolTip
		{
			get { return "Open the source control document of the linked database"; }
		}

		public static string NothingToCommit
		{
			get { return "There are no changes to commit."; }
		}

		public static string OperationIsRunning
		{
			get { return "Another source control operation is running."; }
		}

		/// <summary>
		/// Asks whether to delete the links together with the connections being removed.
		/// </summary>
		public static string DeleteLinksWithConnectionQuestion
		{
			get { return "Databases of the connections being removed are linked to source control. Delete their links as well?"; }
		}

		public static string LeaveButtonText
		{
			get { return "Leave"; }
		}

		/// <summary>
		/// The wizard's action button takes L as its access key, while the page caption below is a
		/// plain Link.
		/// </summary>
		public static string LinkWizardActionText
		{
			get { return "&Link"; }
		}

		public static string LinkWizardCaption
		{
			get { return "Link Database to Source Control"; }
		}

		/// <summary>
		/// {0} takes a button text: with LinkAgainButtonText it reads Check the errors in the
		/// Output window, correct them and click Link Again.
		/// </summary>
		public static string ErrorResultDescription
		{
			get { return "Check the errors in the Output window, correct them and click {0}."; }
		}

		public static string LinkAgainButtonText
		{
			get { return "Link Again"; }
		}

		public static string QuestionToAbortLinking
		{
			get { return "Do you want to stop linking the database?"; }
		}

		public static string ErrorNoRepositorySelected
		{
			get { return "Select a source control repository."; }
		}

		public static string ServerVersionNotSupported
		{
			get { return "The server version does not support source control."; }
		}

		/// <summary>
		/// UnusedLinkFound asks to replace a link that is not in use, while DatabaseAlreadyLinked
		/// below only states the fact and asks nothing.
		/// </summary>
		public static string UnusedLinkFound
		{
			get { return "The database is linked to source control already, but the link is not in use. Replace it?"; }
		}

		public static string DatabaseAlreadyLinked
		{
			get { return "The database is linked to source control already."; }
		}

		/// <summary>
		/// Each wizard page has a caption, and the link and finish pages also have a description;
		/// the progress page has a caption only.
		/// </summary>
		public static string LinkWizard_LinkPage_Caption
		{
			get { return "Link"; }
		}

		public static string LinkWizard_LinkPage_Description
		{
			get { return "Choose the database, the source control repository and the database development model"; }
		}

		public static string LinkWizard_ProgressPage_Caption
		{
			get { return "Progress"; }
		}

		public static string LinkWizard_FinishPage_Caption
		{
			get { return "Finish"; }
		}

		public static string LinkWizard_FinishPage_Description
		{
			get { return "The result of linking the database"; }
		}

		/// <summary>
		/// Filled with a repository name, as are RepositoryInitializationDone and the second slot
		/// of LinkWizard_SuccessMsg.
		/// </summary>
		public static string InitializingRepository
		{
			get { return "Initializing the repository '{0}'..."; }
		}

		public static string LinkWizard_FailMsg
		{
			get { return "The database was not linked to source control."; }
		}

		/// <summary>
		/// The database name goes first and the repository second: Sales and main give The database
		/// 'Sales' is linked to the repository 'main'.
		/// </summary>
		public static string LinkWizard_SuccessMsg
		{
			get { return "The database '{0}' is linked to the repository '{1}'."; }
		}

		public static string RepositoryInitializationDone
		{
			get { return "The repository '{0}' is initialized."; }
		}

		public static string CreateNewRepository
		{
			get { return "Create a new repository"; }
		}

		public static string RepositoryProperties
		{
			get { return "Repository properties"; }
		}
	}
}
