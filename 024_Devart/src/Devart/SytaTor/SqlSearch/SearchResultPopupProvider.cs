/*
 * Supplies the commands of the search-result popup menu: ClearAll in the Standard group and
 * FindInDbExplorer in the SytaTor group. Each is registered with a click handler and an update
 * handler that defer to ISearchResultCommandHandler. UpdateCommand narrows what is enabled when
 * the handler reports commands as disabled.
 */
using System.Collections.Generic;
using Devart.SytaTor.SqlSearch.Interfaces;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;
using DbStr = Devart.SytaTor.DbStringsRes;

namespace Devart.SytaTor.SqlSearch
{
  internal class SearchResultPopupProvider : PopupProvider
  {
    private ISearchResultCommandHandler commandHandler;

    public SearchResultPopupProvider(ISearchResultCommandHandler commandHandler)
    {
      this.commandHandler = commandHandler;
    }

    /// <summary>
    /// The base status is kept only while IsCommandEnable is true. Otherwise Enabled is overwritten
    /// so only Standard ClearAll stays usable (FindInDbExplorer, for example, becomes disabled),
    /// and Default is returned.
    /// </summary>
    public override CommandStatus UpdateCommand(ICommand command, object instance)
    {
      CommandStatus status = base.UpdateCommand(command, instance);

      if (commandHandler.IsCommandEnable)
        return status;

      command.Enabled = command.Name == @"ClearAll" && command.Group == @"Standard";
      return CommandStatus.Default;
    }

    protected override void Initialize(string cmdPrefix, string commandGroup)
    {
      RegisterCommandInfo(@"ClearAll", @"Standard", 2620, CommandBarControlType.Button);
      RegisterCommandHandlers(@"ClearAll", @"Standard", ClearAll_Click, ClearAll_Update);

      RegisterCommandInfo(@"FindInDbExplorer", @"SytaTor", 2620, CommandBarControlType.Button);
      RegisterCommandHandlers(@"FindInDbExplorer", @"SytaTor", NavigateToExplorer_Click, NavigateToExplorer_Update);
    }

    /// <summary>
    /// Visible and enabled are set together; an instance that is not an IDbObject sequence reaches
    /// CanDeleteObjects as null.
    /// </summary>
    private void Delete_Update(ICommand command, ref CommandStatus status, object instance)
    {
      command.Visible = command.Enabled = commandHandler.CanDeleteObjects(instance as IEnumerable<IDbObject>);
    }

    private void Delete_Invoke(ICommand command, ref CommandStatus status, object instance)
    {
      commandHandler.DeleteObjects(instance as IEnumerable<IDbObject>);
    }

    private void ClearAll_Click(ICommand command, ref CommandStatus status, object instance)
    {
      commandHandler.Clear();
    }

    /// <summary>
    /// ClearAll is always shown; only its enabled state follows the handler.
    /// </summary>
    private void ClearAll_Update(ICommand command, ref CommandStatus status, object instance)
    {
      command.Enabled = commandHandler.CanClearAll();
      command.Visible = true;
    }

    private void NavigateToExplorer_Click(ICommand command, ref CommandStatus status, object instance)
    {
      commandHandler.NavigateToExplorer(instance as IEnumerable<IDbObject>);
    }

    /// <summary>
    /// Text and tooltip change only when UseObjectExplorer is true; otherwise they are left as they
    /// are.
    /// </summary>
    private void NavigateToExplorer_Update(ICommand command, ref CommandStatus status, object instance)
    {
      command.Enabled = command.Visible = commandHandler.CanNavigateToSource();
      if (commandHandler.UseObjectExplorer)
      {
        command.Text = DbStr.FindInObjectExplorerCmdText;
        command.ToolTip = DbStr.FindInObjectExplorerCmdTooltip;
      }
    }

    private void SubObjectEdit_Update(ICommand command, ref CommandStatus status, object instance)
    {
      command.Visible = false;
    }
  }
}
