using System;
using Devart.Shell;
using Devart.Shell.Common.Document;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.Shell
{
	/// <summary>
	/// Contains startup logic of sytaTor Studio UI.
	/// </summary>
	public static class SytaTorStudioUI
	{
		#region SetupUI

		/// <summary>
		/// Performs shell UI setup actions.
		/// </summary>
		public static void SetupUI(ICommandsIntegration commands)
		{
			var commandBars = ServiceManager.CommandBars;

			commands.Add("ShowErrorList", "Standard", "View", ShellSR.ViewErrorListCmdText, ShellSR.ViewErrorListCmdTooltip, 25);
			commands.Add("ShowOutput", "Standard", "View", ShellSR.ViewOutputCmdText, ShellSR.ViewOutputCmdTooltip, 24);

			commands.Add("RecentFilesMenu", "Standard", string.Empty, string.Empty, string.Empty, -1);

			commands.Add("Options", "Standard", "Tools", ShellSR.ViewOptionsCmdText, ShellSR.ViewOptionsCmdTooltip, 18);
			commands.Add(
				"Find",
				"Standard",
				"Edit",
				ShellSR.EditFindCmdText,
				ShellSR.EditFindCmdTooltip,
				11,
				CommandBehaviour.HandleDialogKey);
			commands.Add(
				"FindNext",
				"Standard",
				"Edit",
				ShellSR.EditFindNextCmdText,
				ShellSR.EditFindNextCmdTooltip,
				-1,
				CommandBehaviour.ShowOnlyMenuText);
			commands.Add("FindNextSelected", "Standard", "Edit", null, null, -1, CommandBehaviour.ShowOnlyMenuText);
			commands.Add(
				"FindPrevious",
				"Standard",
				"Edit",
				ShellSR.EditFindPreviousCmdText,
				ShellSR.EditFindPreviousCmdTooltip,
				-1,
				CommandBehaviour.ShowOnlyMenuText);
			commands.Add("FindPreviousSelected", "Standard", "Edit", null, null, -1, CommandBehaviour.ShowOnlyMenuText);
			commands.Add(
				"IncSearch",
				"Standard",
				"Edit",
				ShellSR.EditIncSearchCmdText,
				ShellSR.EditIncSearchCmdTooltip,
				-1,
				CommandBehaviour.ShowOnlyMenuText);
			commands.Add(
				"IncSearchReverse",
				"Standard",
				"Edit",
				ShellSR.EditReverseIncSearchCmdText,
				ShellSR.EditReverseIncSearchCmdTooltip,
				-1,
				CommandBehaviour.ShowOnlyMenuText);
			commands.Add(
				"IncSearchFromBegin",
				"Standard",
				"Edit",
				ShellSR.EditIncSearchFromBeginCmdText,
				ShellSR.EditIncSearchFromBeginCmdTooltip,
				-1,
				CommandBehaviour.ShowOnlyMenuText);
			commands.Add("Replace", "Standard", "Edit", ShellSR.EditFindReplaceCmdText, ShellSR.EditFindReplaceCmdTooltip, 12);
			commands.Add("FindInFiles", "Standard", "Edit", ShellSR.EditFindInFilesCmdText, ShellSR.EditFindInFilesCmdTooltip, 13);
			commands.Add("ReplaceInFiles", "Standard", "Edit", ShellSR.EditReplaceInFilesCmdText, ShellSR.EditReplaceInFilesCmdTooltip, 14);
			commands.Add("ShowFindResults", "Standard", "View", ShellSR.ViewFindTextResultsCmdText, ShellSR.ViewFindTextResultsCmdTooltip, 26);

			if (ServiceManager.Shell.InitParameters.UI.MenuEdit)
			{
				commandBars.AddCommandBar(
					CommandBarType.Menu,
					"CRFindReplaceMenu",
					ShellSR.EditFindReplaceBar_DisplayName,
					"CREditMenu",
					2510);

				commandBars.AddBarControl(CommandBarControlType.Command, "Find", "Standard", "CRFindReplaceMenu", 510);
				commandBars.AddBarControl(CommandBarControlType.Command, "Replace", "Standard", "CRFindReplaceMenu", 520);
				commandBars.AddBarControl(CommandBarControlType.Command, "FindInFiles", "Standard", "CRFindReplaceMenu", 530);

				commandBars.AddBarControl(CommandBarControlType.Command, "ReplaceInFiles", "Standard", "CRFindReplaceMenu", 540);
			}

			if (ServiceManager.Shell.InitParameters.UI.MenuView)
			{
				commandBars.AddBarControl(CommandBarControlType.Command, "ShowOutput", "Standard", "CRViewMenu", 2010);
				commandBars.AddBarControl(CommandBarControlType.Command, "ShowErrorList", "Standard", "CRViewMenu", 2020);

				if (ServiceManager.Features.IsAvailable("DatabaseExplorer"))
				{
					commandBars.AddBarControl(CommandBarControlType.Command, "ShowProperties", "Standard", "CRViewMenu", 2030);
				}

				if (ServiceManager.Shell.InitParameters.UI.MenuViewOtherWindows)
				{
					commandBars.AddBarControl(
						CommandBarControlType.Command,
						"ShowFindResults",
						"Standard",
						"CRViewOtherWindowsMenu",
						530);
				}
			}

			if (ServiceManager.Shell.InitParameters.UI.MenuTools)
				commandBars.AddBarControl(CommandBarControlType.Command, "Options", "Standard", "CRToolsMenu", 2540);

			if (ServiceManager.Shell.InitParameters.UI.MenuRecentFiles)
			{
				commandBars.AddCommandBar(
					CommandBarType.Menu,
					"CRRecentFilesMenu",
					ShellSR.FileRecentFilesBar_DisplayName,
					"CRFileMenu",
					2510,
					true,
					"RecentFilesMenu",
					"Standard");

				for (int i = 0; i < 30; i++)
				{
					commands.Add(
						"RecentFile" + i,
						"Standard",
						string.Empty,
						string.Empty,
						string.Empty,
						-1,
						CommandBehaviour.HideCommandBarOnExec | CommandBehaviour.HandleDialogKey | CommandBehaviour.ShowOnlyMenuText);

					commandBars.AddBarControl(CommandBarControlType.Command, "RecentFile" + i, "Standard", "CRRecentFilesMenu", i);
					commandBars.AddBarControl(CommandBarControlType.Command, "RecentFile" + i, "Standard", "PopupRecentFiles", 100 + i);
				}
			}

			commands.Add("NewDefaultDocument", "Standard", "File", string.Empty, string.Empty, 1000);
			commands.Add("NewSql", "Standard", "File", StudioSR.NewSqlEditorCmdText2, StudioSR.NewSqlEditorCmdToolTip, 800);
			if (ServiceManager.Features.IsAvailable("QueryBuilder"))
			{
				commands.Add(
					"NewQuery",
					"Standard",
					"File",
					SR.NewQueryBuilderNewCmdText,
					StudioSR.NewQueryBuilderToolCmdTooltip,
					1900);
			}

			commandBars.AddCommandBar(CommandBarType.Toolbar, "ToolbarStandard", StudioSR.Standard);
			commandBars.AddBarControl(CommandBarControlType.Command, "ShowContents", "Standard", "CRHelpMenu", 1010);
			commandBars.AddBarControl(CommandBarControlType.Command, "GettingStarted", "Standard", "CRHelpMenu", 2911);
			commandBars.AddBarControl(CommandBarControlType.Command, "VideoTutorials", "Standard", "CRHelpMenu", 2912);
			commandBars.AddBarControl(CommandBarControlType.Command, "Feedback", "Standard", "CRHelpMenu", 3020);
			commandBars.AddBarControl(CommandBarControlType.Command, "SuggestFeature", "Standard", "CRHelpMenu", 3025);
			commandBars.AddBarControl(CommandBarControlType.Command, "RateThisProduct", "Standard", "CRHelpMenu", 3030);

			commandBars.AddBarControl(CommandBarControlType.Command, "CheckUpdates", "CheckUpdate", "CRHelpMenu", 3130);

			if (ServiceManager.Features.IsAvailable("DatabaseExplorer"))
				commandBars.AddBarControl(CommandBarControlType.Command, "ShowExplorer", "ObjectExplorer", "CRViewMenu", 1010);
			if (ServiceManager.Features.IsAvailable("SummaryWindow"))
				commandBars.AddBarControl(CommandBarControlType.Command, "ShowSummary", "SytaTor", "CRViewMenu", 1040);
			if (ServiceManager.Features.IsAvailable("DocumentOutline"))
				commandBars.AddBarControl(CommandBarControlType.Command, "ShowDocOutline", "SytaTor", "CRViewMenu", 1530);

			commandBars.AddBarControl(CommandBarControlType.Command, "NewConnectionNew", "SytaTor", "DocumentConnection", 505);
			commandBars.AddBarControl(CommandBarControlType.Command, "NewConnectionNew", "SytaTor", "CRDatabaseMenu", 110);

			if (!ServiceManager.Features.IsAvailable("DatabaseExplorer"))
			{
				commandBars.AddBarControl(CommandBarControlType.Command, "ConnectionManager", "SytaTor", "CRDatabaseMenu", 520);
				commandBars.AddBarControl(CommandBarControlType.Command, "ConnectionManager", "SytaTor", "DocumentConnection", 520);
			}

			commandBars.AddCommandBar(CommandBarType.Menu, "CRDatabaseMenu", StudioSR.DatabaseBar_DisplayName, "CRMainMenu", 540);

			commandBars.AddBarControl(CommandBarControlType.Command, "NewSql", "Standard", "ToolbarStandard", 510, null, CommandBarItemFlags.BeginGroup);
			if (ServiceManager.Features.IsAvailable("QueryBuilder"))
			{
				commandBars.AddBarControl(CommandBarControlType.Command, "NewQuery", "Standard", "ToolbarStandard", 520, -1, CommandBarItemFlags.BeginGroup);
			}
			commandBars.AddBarControl(CommandBarControlType.Command, "NewFile", "Standard", "ToolbarStandard", 540);

			commandBars.AddBarControl(CommandBarControlType.CommandFileOpen, "Open", "Standard", "ToolbarStandard", 1010, "PopupRecentFiles", CommandBarItemFlags.None);
			commandBars.AddBarControl(CommandBarControlType.Command, "Save", "Standard", "ToolbarStandard", 1020);
			commandBars.AddBarControl(CommandBarControlType.Command, "SaveAll", "Standard", "ToolbarStandard", 1030);

			commandBars.AddBarControl(CommandBarControlType.Command, "Cut", "Standard", "ToolbarStandard", 1510);
			commandBars.AddBarControl(CommandBarControlType.Command, "Copy", "Standard", "ToolbarStandard", 1520);
			commandBars.AddBarControl(CommandBarControlType.Command, "Paste", "Standard", "ToolbarStandard", 1530);

			commandBars.AddBarControl(CommandBarControlType.CommandUndoRedo, "Undo", "Standard", "ToolbarStandard", 2010, "PopupUndoList", CommandBarItemFlags.None);
			commandBars.AddBarControl(CommandBarControlType.CommandUndoRedo, "Redo", "Standard", "ToolbarStandard", 2020, "PopupRedoList", CommandBarItemFlags.None);

			commandBars.AddBarControl(CommandBarControlType.Command, "NewSqlTool", "Standard", "CRFileNew", 1010);
			if (ServiceManager.Features.IsAvailable("QueryBuilder"))
				commandBars.AddBarControl(CommandBarControlType.Command, "NewQueryTool", "Standard", "CRFileNew", 1020);

			commandBars.AddBarControl(CommandBarControlType.Command, "ShowStartPage", "Standard", "CRViewMenu", 900);

			if (ServiceManager.Features.IsAvailable("Search"))
				commandBars.AddBarControl(CommandBarControlType.Command, "FindObjectMenu", "SytaTor", "CRDatabaseMenu", 2515);

			if (ServiceManager.Features.IsAvailable("SourceControl"))
			{
				commandBars.AddBarControl(CommandBarControlType.Command, "LinkDatabase", "SourceControl", "SourceControlMenu", 10);
				commandBars.AddBarControl(CommandBarControlType.Command, "LinkDatabaseMenu", "SourceControl", "CRDatabaseMenu", 129);

				commandBars.AddBarControl(CommandBarControlType.Command, "NewSourceControlDocument", "SourceControl", "SourceControlMenu", 15);
				commandBars.AddBarControl(CommandBarControlType.Command, "CommitChanges", "SourceControl", "SourceControlMenu", 20);
				commandBars.AddBarControl(CommandBarControlType.Command, "GetLatestChanges", "SourceControl", "SourceControlMenu", 30);
				commandBars.AddBarControl(CommandBarControlType.Command, "ChangesHistory", "SourceControl", "SourceControlMenu", 40);
				commandBars.AddBarControl(CommandBarControlType.Command, "UnlinkDatabase", "SourceControl", "SourceControlMenu", 50);
				commandBars.AddBarControl(CommandBarControlType.Command, "EditLink", "SourceControl", "SourceControlMenu", 60);
				commandBars.AddBarControl(CommandBarControlType.Command, "LinkUnlinkStaticData", "SourceControl", "SourceControlMenu", 45);
			}
		}

		#endregion

		#region RegisterCommandHandlers

		/// <summary>
		/// Registers application command handlers.
		/// </summary>
		public static void RegisterCommandHandlers(ICommandHandlerRegistrator commandTarget)
		{
			commandTarget.RegisterCommandHandlers("ShowErrorList", "Standard", new CommandHandler(cmdShowErrorList_Exec), null);
			commandTarget.RegisterCommandHandlers("ShowOutput", "Standard", new CommandHandler(cmdShowOutput_Exec), null);
			commandTarget.RegisterCommandHandlers("ShowFindResults", "Standard", new CommandHandler(cmdShowFindResults_Exec), null);
			commandTarget.RegisterCommandHandlers("Options", "Standard", new CommandHandler(cmdOptions_Exec), null);
			FindReplaceController.RegisterCommandHandlers(commandTarget);
			commandTarget.RegisterCommandHandlers("NewDefaultDocument", "Standard", new CommandHandler(cmdNewSql_Exec), null);
			commandTarget.RegisterCommandHandlers("NewSql", "Standard", new CommandHandler(cmdNewSql_Exec), null);
			if (ServiceManager.Features.IsAvailable("QueryBuilder"))
			{
				commandTarget.RegisterCommandHandlers("NewQuery", "Standard", new CommandHandler(cmdNewQuery_Exec), null);
			}
		}

		#endregion

		private static void cmdShowErrorList_Exec(ICommand command, ref CommandStatus status, object args)
		{
			ServiceManager.ErrorList.Window.Show();
		}

		private static void cmdShowOutput_Exec(ICommand command, ref CommandStatus status, object args)
		{
			ServiceManager.Windows.FindToolWindow(ToolWindows.Output).Show();
		}

		private static void cmdShowFindResults_Exec(ICommand command, ref CommandStatus status, object args)
		{
			ServiceManager.Windows.FindToolWindow(ShellToolWindows.FindResults).Show();
		}

		private static void cmdOptions_Exec(ICommand command, ref CommandStatus status, object args)
		{
			ServiceManager.Options.EditOptions(args as string);
		}

		private static void cmdNewSql_Exec(ICommand command, ref CommandStatus status, object args)
		{
			CreateSqlDocument("Code");
		}

		private static void cmdNewQuery_Exec(ICommand command, ref CommandStatus status, object args)
		{
			CreateSqlDocument("Design");
		}

		/// <summary>
		/// Creates a new SQL document with the given view, taking the connection of the active SQL document.
		/// </summary>
		internal static void CreateSqlDocument(string view)
		{
			var document = (ISqlDocument)ServiceManager.Documents.CreateDocument(
				DocumentUtils.GenerateSqlMoniker(string.Empty, view),
				new DocumentData { View = view },
				Guid.Empty);

			var activeWindow = ServiceManager.Windows.ActiveWindow as IDocumentWindow;
			if (activeWindow != null)
			{
				var activeDocument = activeWindow.Document as ISqlDocument;
				if (activeDocument != null && activeDocument.ConnectionSupport != null)
				{
					document.DatabaseName = activeDocument.DatabaseName;
					document.ConnectionSupport = activeDocument.ConnectionSupport;
				}
			}

			ServiceManager.Windows.CreateDocumentWindow(document);
		}
	}
}
