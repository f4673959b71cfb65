using System.Collections.Generic;
using Devart.Shell.Common;

namespace SourceControlOperations
{
	/// <summary>
	/// Help keywords for the source-control dialogs, each matched to a web help topic.
	/// </summary>
	internal static class SourceControlHelpKeywords
	{
		public static readonly string CreateFolderForm;

		public static readonly string CheckDependencyForm;

		public static readonly string SourceControlDocumentOptions;

		public static readonly string DatabaseScriptsFolderForm;

		public static readonly string RepositoryManagerForm;

		public static readonly string RepositoryEditorForm;

		public static readonly string CreatePerforceWorkspaceForm;

		public static readonly string LinkWizardLinkPage;

		public static readonly string LinkWizardProgressPage;

		public static readonly string LinkWizardFinishPage;

		public static readonly string ChangesHistory;

		/// <summary>
		/// All keywords are set before RegisterKeywords runs, because the table reads these fields
		/// and an unset one would be null.
		/// </summary>
		static SourceControlHelpKeywords()
		{
			CreateFolderForm = "Devart.SytaTor.VersionControl.CreateFolderForm";
			CheckDependencyForm = "Devart.SytaTor.VersionControl.CheckDependencyForm";
			SourceControlDocumentOptions = "Devart.SytaTor.VersionControl.SourceControlDocumentOptions";
			DatabaseScriptsFolderForm = "Devart.SytaTor.VersionControl.DatabaseScriptsFolderForm";
			RepositoryManagerForm = "Devart.SytaTor.VersionControl.RepositoryManagerForm";
			RepositoryEditorForm = "Devart.SytaTor.VersionControl.RepositoryEditorForm";
			// This keyword string is the help key itself, so it has to stay exactly as it is to
			// keep matching.
			CreatePerforceWorkspaceForm = "Devart.SytaTor.VersionControl.CreatePerfoceWorkspaceForm";
			LinkWizardLinkPage = "Devart.SytaTor.VersionControl.LinkWizardLinkPage";
			LinkWizardProgressPage = "Devart.SytaTor.VersionControl.LinkWizardProgressPage";
			LinkWizardFinishPage = "Devart.SytaTor.VersionControl.LinkWizardFinishPage";
			ChangesHistory = "Devart.SytaTor.VersionControl.ChangesHistory";
			RegisterKeywords();
		}

		/// <summary>
		/// Runs once, from the static constructor, the first time this class is used.
		/// </summary>
		private static void RegisterKeywords()
		{
			CommonHelpKeywords.AddWebKeywordTable(new Dictionary<string, string>
			{
				{ CreateFolderForm, "Create_Folder_Dialog_Box" },
				{ CheckDependencyForm, "Dependencies_Dialog_Box" },
				{ DatabaseScriptsFolderForm, "Select_Database_Scripts_Folder_Dialog_Box" },
				{ RepositoryManagerForm, "Repository_Manager_Dialog_Box" },
				{ ChangesHistory, "Changes_History_Document" },
				{ RepositoryEditorForm, "Source_Control_Repository_Properties_Dialog_Box" },
				{ CreatePerforceWorkspaceForm, "New_Workspace_Dialog_Box" },
				{ LinkWizardLinkPage, "Link_Link_Database_To_Source_Control_Wizard" },
				{ LinkWizardProgressPage, "Progress_Link_Database_To_Source_Control_Wizard" },
				{ LinkWizardFinishPage, "Finish_Link_Database_To_Source_Control_Wizard" },
				{ SourceControlDocumentOptions, "Source_Control_Options_Dialog_Box" }
			});
		}
	}
}
