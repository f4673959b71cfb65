/*
 * Hooks the Find Invalid Objects feature into the shell's command system for one provider.
 * RegisterCommands adds a command group and five commands. Attach binds the main command to two
 * handlers: one keeps the command visible and enabled, and the other shows the tool window and
 * requests invalid objects through an application event. The request carries the current
 * connection, or the container's default one if there is none, plus any database names passed with
 * the command.
 */
using System;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;
using Devart.Shell.UI;
using FindInvalidObjectsViews;

namespace Devart.SytaTor.FindInvalidObjects;

public abstract class FindInvalidObjectModule : ModuleBase, IShortcutContextProvider
{
    /// <summary>
    /// Set once by the constructor; subclasses can read it but cannot change it.
    /// </summary>
    protected string Provider { get; private set; }

    public string ShortcutContext => "FindInvalidObjects";

    public FindInvalidObjectModule(string provider)
    {
        Provider = provider;
    }

    public override void Attach(IShellIntegration shellIntegration)
    {
        base.Attach(shellIntegration);
        // Only the main command gets handlers here; the other commands added in RegisterCommands
        // get none in this class.
        base.CommandTarget.RegisterCommandHandlers("FindInvalidObjects", "FindInvalidObjects", CreateToolWindow_Invoke, CreateToolWindow_Update);
    }

    public override void RegisterCommands(ICommandsIntegration commands)
    {
        base.RegisterCommands(commands);
        commands.AddGroup("FindInvalidObjects");
        commands.Add("FindInvalidObjects", "FindInvalidObjects", "FindInvalidObjects", FindInvalidObjectsSR.FindInvalidObjectsCommandText, FindInvalidObjectsSR.FindInvalidObjectsCommandToolTip, 4300, CommandBehaviour.None);
        commands.Add("FindInvalidObjectsAnalyze", "FindInvalidObjects", "FindInvalidObjects", FindInvalidObjectsSR.FindInvalidObjectsViewAnalizeCommandText, FindInvalidObjectsSR.FindInvalidObjectsViewAnalizeCommandText, 4303, CommandBehaviour.None);
        commands.Add("FindInvalidObjectsScriptAsAlter", "FindInvalidObjects", "FindInvalidObjects", FindInvalidObjectsSR.FindInvalidObjectsViewScriptAsAlterCommandText, FindInvalidObjectsSR.FindInvalidObjectsViewScriptAsAlterCommandText, 4301, CommandBehaviour.None);
        commands.Add("FindInvalidObjectsScriptAsDrop", "FindInvalidObjects", "FindInvalidObjects", FindInvalidObjectsSR.FindInvalidObjectsViewScriptAsDropCommandText, FindInvalidObjectsSR.FindInvalidObjectsViewScriptAsDropCommandText, 4302, CommandBehaviour.None);
        commands.Add("FindInvalidObjectsSaveCommandLine", "FindInvalidObjects", "FindInvalidObjects", FindInvalidObjectsSR.FindInvalidObjectsViewSaveCommandLineCommandText, FindInvalidObjectsSR.FindInvalidObjectsViewSaveCommandLineCommandText, 1, CommandBehaviour.None);
    }

    /// <summary>
    /// Leaves the command visible and enabled in every state, whatever the instance argument holds.
    /// </summary>
    private void CreateToolWindow_Update(ICommand command, ref CommandStatus status, object instance)
    {
        command.Visible = true;
        command.Enabled = true;
        status = CommandStatus.None;
    }

    private void CreateToolWindow_Invoke(ICommand command, ref CommandStatus status, object instance)
    {
        IToolWindow toolWindow = ServiceManager.Windows.FindToolWindow(ToolWindows.FindInvalidObjects);
        toolWindow.Show();
        // The hosted control is cast directly, so a control of any other type throws
        // InvalidCastException.
        FindInvalidObjectsToolWindow findInvalidObjectsToolWindow = (FindInvalidObjectsToolWindow)toolWindow.HostedControl;
        IDataConnection dataConnection = DataConnectionUtils.GetCurrentConnection() ?? ServiceManager.GetService<IDataConnectionService>().GetDefaultConnection(findInvalidObjectsToolWindow.IocContainer.Id);
        // Any argument that is not a string array gives null here, and the request then carries
        // null databases.
        string[] databases = instance as string[];
        // Publishing is posted to the current synchronization context instead of running inline,
        // so it happens after this handler returns.
        System.Threading.SynchronizationContext.Current.Post(delegate
        {
            ServiceManager.Events.GetEvent<InvalidObjectsRequestedEvent>().Publish(new InvalidObjectsRequest
            {
                Connection = dataConnection,
                Databases = databases
            });
        }, null);
        status = CommandStatus.None;
    }
}
