using Devart.SytaTor;
using Devart.SytaTor.SourceControl;
using Devart.Shell.Integration.Interfaces;

namespace SourceControlActions;

internal static class SourceControlCommands
{
	internal static void RegisterCommands(ICommandsIntegration commands)
	{
		// Every command goes into the same "SourceControl" group and is attached to the "Database"
		// context, except Refresh, which is attached to "Document".
		string text = "SourceControl";
		commands.AddGroup(text);
		// The number after the tooltip is passed as -1 for the menu entry and for Refresh, while
		// the other commands use values such as 2700 to 2705 and 3514.
		commands.Add("SourceControlMenu", text, "Database", SourceControlSR.DbDatabase_SourceControlMenuCmdText, SourceControlSR.DbDatabase_SourceControlMenuCmdText, -1, Devart.Shell.CommandBehaviour.AlwaysVisible);
		commands.Add("LinkDatabase", text, "Database", SourceControlSR.DbDatabase_LinkDatabaseCmdText, SourceControlSR.DbDatabase_LinkDatabaseCmdText, 2701, Devart.Shell.CommandBehaviour.AlwaysVisible);
		commands.Add("NewSourceControlDocument", text, "Database", SourceControlSR.NewSourceControlDocumentCmdText, SourceControlSR.NewSourceControlDocumentCmdToolTip, 2700, Devart.Shell.CommandBehaviour.AlwaysVisible);
		// The object-level Commit and Get Latest commands reuse the same texts and numbers as the
		// database-level ones and use CommandBehaviour.None, like LinkDatabaseMenu and EditLink,
		// rather than AlwaysVisible.
		commands.Add("CommitChanges", text, "Database", SourceControlSR.CommitCmdText, SourceControlSR.CommitCmdToolTip, 2703, Devart.Shell.CommandBehaviour.AlwaysVisible);
		commands.Add("GetLatestChanges", text, "Database", SourceControlSR.GetLatestCmdText, SourceControlSR.GetLatestCmdToolTip, 2704, Devart.Shell.CommandBehaviour.AlwaysVisible);
		commands.Add("ObjectCommitChanges", text, "Database", SourceControlSR.CommitCmdText, SourceControlSR.CommitCmdToolTip, 2703, Devart.Shell.CommandBehaviour.None);
		commands.Add("ObjectGetLatestChanges", text, "Database", SourceControlSR.GetLatestCmdText, SourceControlSR.GetLatestCmdToolTip, 2704, Devart.Shell.CommandBehaviour.None);
		commands.Add("ChangesHistory", text, "Database", SourceControlSR.ChangesHistoryCmdText, SourceControlSR.ChangesHistoryCmdToolTip, 2705, Devart.Shell.CommandBehaviour.AlwaysVisible);
		commands.Add("UnlinkDatabase", text, "Database", SourceControlSR.DbDatabase_UnlinkDatabaseCmdText, SourceControlSR.DbDatabase_UnlinkDatabaseCmdText, 2702, Devart.Shell.CommandBehaviour.AlwaysVisible);
		commands.Add("LinkDatabaseMenu", text, "Database", SourceControlSR.DbDatabase_LinkDatabaseCmdText, SourceControlSR.DbDatabase_LinkDatabaseCmdText, 2701, Devart.Shell.CommandBehaviour.None);
		commands.Add("EditLink", text, "Database", SourceControlSR.EditLinkCmdText, SourceControlSR.EditLinkCmdText, 3514, Devart.Shell.CommandBehaviour.None);
		commands.Add("LinkUnlinkStaticData", text, "Database", SourceControlSR.DbDatabase_LinkUnlinkStaticDataCmdText, SourceControlSR.DbDatabase_LinkUnlinkStaticDataCmdText, 2701, Devart.Shell.CommandBehaviour.AlwaysVisible);
		// Refresh is registered with empty text and tooltip.
		commands.Add("Refresh", text, "Document", string.Empty, string.Empty, -1, Devart.Shell.CommandBehaviour.None);
	}
}
