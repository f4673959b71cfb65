/*
 * Standalone studio shell that adds project handling, startup behaviour, visual-style switching,
 * trial logic and the New Object command to StudioShell. Most registration overrides call the base
 * first; RegisterCoreServices calls it last. The command handlers registered later repeat the
 * guards that RegisterCommands uses when it adds the commands. Opening a file tries it as a
 * project first, and project opening and closing share an IsProjectOpening flag so that a close
 * during an add is refused. At first idle the session is restored by scope, the startup time is
 * logged, and the chosen startup action is posted to run afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Devart.Shell.UI;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;
using Devart.Windows;
using Devart.Windows.Forms;
using Devart.Shell.Studio;
using Devart.SytaTor.Core.Events.Connectivity;
using Devart.SytaTor.Core.Events.Shell.Events;
using Devart.SytaTor.Shell.Services;

using Devart.SytaTor.Core.Trial;

using Devart.SytaTor.Shell.RecentFiles.Model;

using Devart.SytaTor.Utils;

namespace Devart.SytaTor.Shell
{
    public class SytaTorShell : StudioShell
    {
        /// <summary>
        /// Started in the constructor; at first idle its elapsed time is added to startupDelay to
        /// give the time since the process started.
        /// </summary>
        private readonly Stopwatch startupStopwatch;

        /// <summary>
        /// Time from process start to shell construction, clamped at zero. For example, a process
        /// started 1.2 s earlier gives 1.2 s; with 2.3 s on the stopwatch at first idle, the log
        /// shows 3.5 s.
        /// </summary>
        private readonly TimeSpan startupDelay;

        /// <summary>
        /// Created on first use by GetTrialLogic and shared by the command, UI, handler and startup
        /// calls.
        /// </summary>
        private TrialLogic trialLogic;

        public SytaTorShell(StudioInitParameters parameters) : base(parameters)
        {
            startupStopwatch = Stopwatch.StartNew();

            startupDelay = TimeSpan.FromMilliseconds(Math.Max((DateTime.Now - Process.GetCurrentProcess().StartTime).TotalMilliseconds, 0));
        }

        /// <summary>
        /// Group used to invoke the data and schema comparison startup actions; it is virtual, so a
        /// subclass can return a different group.
        /// </summary>
        protected virtual string CompareCommandGroup => "DatabaseCompare";

        private TrialLogic GetTrialLogic()
        {
            // Builds the TrialLogic once and caches it. The block filter and activation commands
            // are wrapped in Lazy, so they are made only if TrialLogic reads them; activation
            // commands come from CreateActivationCommands.
            return trialLogic ?? (trialLogic = new TrialLogic(ProductInfo, new Lazy<IBlockCommandsFilter>(() => new BlockCommandsFilter()),
                                  new Lazy<IActivationCommands>(GetActivationCommands)));
        }

        public override void Attach(IShellIntegration shellIntegration)
        {
            base.Attach(shellIntegration);

            // Every NewDefaultDocumentEvent creates an SQL "Code" document; Detach removes this
            // subscription.
            ServiceManager.Events.GetEvent<NewDefaultDocumentEvent>().Subscribe(OnNewDefaultDocument);
        }

        public override void Detach()
        {
            base.Detach();

            // The null-conditional skips the unsubscribe when Events is null at detach time.
            ServiceManager.Events?.GetEvent<NewDefaultDocumentEvent>().Unsubscribe(OnNewDefaultDocument);
        }

        public override void RegisterCommands(ICommandsIntegration commands)
        {
            base.RegisterCommands(commands);

            var commandsBars = ServiceManager.CommandBars;

            SytaTorStudioUI.SetupUI(commands);

            GetTrialLogic().RegisterCommands(commands);

            GetTrialLogic().SetupUI(commandsBars, 2010);

            commands.Add("ShowStartPage", "Standard", "View", ShellSR.ViewStartPageCmdText,
                         ShellSR.ViewStartPageCmdTooltip, 23);

            // SkinMenu is a Status-behaviour command; its status handler keeps it visible and
            // enabled.
            commands.Add("SkinMenu", "Standard", "Tools", ShellSR.SkinMenu_DisplayName, null, -1, CommandBehaviour.Status);

            foreach (var style in StandaloneToolVisualStyleService.AllStyles)
            {
                // Each style gets a command named after its enum member. OnVisualStyleStatus and
                // OnVisualStyleExecute parse that name back with Enum.Parse, so the two must stay
                // in step.
                commands.Add(style.ToString(), "Standard", "Tools", style.GetCommandName(), string.Empty, -1);
            }

            // RegisterCommandHandlers uses the same feature and IsCommandAllowed checks, so these
            // commands get handlers exactly when they are added.
            if (ServiceManager.Features.IsAvailable("DbObjectEditors"))
            {
                if (IsCommandAllowed("NewObject", "Standard"))
                {
                    commands.Add("NewObject", "Standard", "File", StudioSR.NewObjectCmdText, StudioSR.NewObjectCmdToolTip,
                        802, CommandBehaviour.Type);
                    commands.Add("NewObjectNew", "Standard", "File", SR.NewObjectNewCmdText, SR.NewObjectNewCmdToolTip,
                        802, CommandBehaviour.Type);
                    commands.Add("NewObjectPopup", "Standard", null, null, null);

                    // NewObjectNew goes into the CRDatabaseMenu bar. NewObject appears on the
                    // standard toolbar as a popup control that opens PopupNewObject.
                    commandsBars.AddBarControl(CommandBarControlType.Command, "NewObjectNew", "Standard",
                        "CRDatabaseMenu", 120);

                    commandsBars.AddBarControl(CommandBarControlType.Popup, "NewObject", "Standard", "ToolbarStandard",
                        530, "PopupNewObject");

                    // The popup bar is tied to the NewObjectPopup command, and the NewObject
                    // command is then added to it as an entry.
                    commandsBars.AddCommandBar(CommandBarType.Popup, "PopupNewObject", null, null, 0, false, "NewObjectPopup", "Standard");

                    commandsBars.AddBarControl(CommandBarControlType.Command, "NewObject", "Standard", "PopupNewObject",
                        1010);
                }
            }
        }

        public override void RegisterServices(IServicesIntegration services)
        {
            base.RegisterServices(services);

            // Output is served by the ErrorList namespace's OutputService.
            services.RegisterService<IOutputService, ErrorList.OutputService>();

            services.RegisterService<IShortcutManager, ShortcutManager>();

            services.RegisterService<IRecentFilesService, RecentFilesService>();
        }

        public override bool OpenFile(string filePath, Encoding encoding)
        {
            // When projects are enabled, the path is first tried as a project. If the workspace is
            // missing or OpenProject returns false, it falls through to a normal file open.
            if (ServiceManager.Features.IsAvailable("Projects"))
            {
                if (ServiceManager.Projects is IProjectWorkspace projects && projects.OpenProject(filePath))
                {
                    return true;
                }
            }

            return base.OpenFile(filePath, encoding);
        }

        public override IDocumentWindow OpenEditor(string moniker, Guid factoryId, IDocumentData documentData,
            bool activate = true)
        {
            if (ServiceManager.Features.IsAvailable("Projects"))
            {
                var projectService = ServiceManager.Projects;

                // A moniker that is already loaded as a project is not opened as a document. The
                // user is told, and null is returned, so callers must handle a null window.
                if (projectService != null && projectService.Projects[moniker] != null)
                {
                    ServiceManager.Messages.ShowMessage(ServiceManager.Windows.DialogOwner,
                                                        string.Format(ShellSR.FileOpenedAsProject, moniker), null,
                                                        new[] { GlossaryRes.OkButton }, 0, 0, MessageIcon.Information);

                    return null;
                }
            }

            return base.OpenEditor(moniker, factoryId, documentData, activate);
        }

        public override bool OpenProject(string projectFilePath, bool force = false)
        {
            if (!ServiceManager.Features.IsAvailable("Projects") || ServiceManager.Projects == null ||
                string.IsNullOrEmpty(projectFilePath))
            {
                return false;
            }

            var projectService = ServiceManager.Projects;

            var project = projectService.Projects[projectFilePath];

            // A loaded project with this path that is not new counts as already open. A new one
            // goes on to be closed and recreated from the file.
            if (project is { IsNew: false })
            {
                return true;
            }

            // All current projects are closed first, with SaveNew when force is set and Ask
            // otherwise. If the close fails or is refused, the open stops.
            if (!CloseProject(null, force ? SaveOptions.SaveNew : SaveOptions.Ask))
            {
                return false;
            }

            try
            {
                // A cancellation thrown while creating the project gives a plain false result, not
                // an error.
                project = projectService.CreateProject(Guid.Empty, projectFilePath, false);
            }
            catch (OperationCanceledException)
            {
                return false;
            }

            if (project == null)
            {
                ServiceManager.Messages.ShowError(null,
                                                  string.Format(ShellSR.FileCouldNotBeOpenedAsProject,
                                                                projectFilePath));

                return false;
            }

            // Delegates to OpenProject(IProject), which checks again whether the project is open
            // and calls CloseProject once more before adding it.
            return OpenProject(project);
        }

        public override bool OpenProject(IProject project)
        {
            if (!ServiceManager.Features.IsAvailable("Projects") || project == null ||
                !(ServiceManager.Projects is IProjectWorkspace projects))
            {
                return false;
            }

            if (projects.IsProjectOpened(project))
            {
                return true;
            }

            if (!CloseProject(null, SaveOptions.Ask))
            {
                return false;
            }

            // While this flag is set, CloseProject refuses with a warning, so a close raised
            // during AddProject cannot remove projects mid-load. The finally block clears the flag
            // even if AddProject throws.
            IsProjectOpening = true;
            bool result;

            try
            {
                result = projects.AddProject(project);
            }
            finally
            {
                IsProjectOpening = false;
            }

            return result;
        }

        public override bool SaveProject(IProject project, SaveOptions saveOptions)
        {
            // An ordinary save, neither forced nor silent, unlike the save that CloseProject
            // performs.
            return saveProject(project, saveOptions, false, false);
        }

        public override bool CloseProject(IProject project, SaveOptions saveOptions)
        {
            if (!ServiceManager.Features.IsAvailable("Projects"))
            {
                // Without the projects feature there is nothing to close, so closing succeeds.
                return true;
            }

            if (IsProjectOpening)
            {
                ServiceManager.Messages.ShowWarning(null,
                                                    StringsRes.CloseProjectWarning);

                return false;
            }

            var documentService = ServiceManager.TryGetService<IDocumentService>();

            if (documentService == null)
            {
                // With no document service the close counts as successful, and nothing is saved or
                // removed.
                return true;
            }

            // Short-circuits in order: the project service must be loaded and present, and the
            // forced, silent save must succeed before the project is removed. A null project makes
            // saveProject save every project.
            return ServiceManager.IsServiceLoaded<IProjectService>()         &&
                   ServiceManager.Projects              != null              &&
                   saveProject(project, saveOptions, true, true)                   &&
                   ((IProjectWorkspace)ServiceManager.Projects).RemoveProject(project);
        }

        protected override IEnumerable<IProject> GetAllProjects()
        {
            // Falls back to the base list when projects are disabled or no project service exists.
            if (!ServiceManager.Features.IsAvailable("Projects") || ServiceManager.Projects == null)
            {
                return base.GetAllProjects();
            }

            var projects = ServiceManager.Projects.Projects;

            return projects;
        }

        protected override void InitializeFeatures(IFeaturesContainer features)
        {
            base.InitializeFeatures(features);

            features.AddFeature("Feedback");
            features.AddFeature("Notification");
            features.AddFeature("TextEditorAdvancedFontsColors");
            features.AddFeature("SqlDocumentsOptions");
        }

        protected override void OnFirstIdle()
        {
            // The start page is shown independently of the startup action chosen below.
            if (ServiceManager.Options.GetValue<bool>("Shell", "ShowStartPageOnStartup"))
            {
                ServiceManager.Windows.FindToolWindow(ToolWindows.StartPage)?.Show();
            }

            var startupAction = (StartupAction)ServiceManager.Options.GetValue("Shell", "StartupAction");

            // Files given at startup override the saved action. ShowEmptyEnvironment restores
            // nothing and matches no case in RunStartupAction, so only those files are opened.
            if (FilesToOpen != null && FilesToOpen.Count > 0)
            {
                startupAction = StartupAction.ShowEmptyEnvironment;
            }

            RestoredScope restoredScope;

            // Only LoadLastProject and RestoreSession restore anything: the first restores
            // projects only, the second restores everything.
            switch (startupAction)
            {
                case StartupAction.LoadLastProject:
                    restoredScope = RestoredScope.Projects;
                    break;

                case StartupAction.RestoreSession:
                    restoredScope = RestoredScope.All;
                    break;

                default:
                    restoredScope = RestoredScope.None;
                    break;
            }

            RestoreLatestSession(restoredScope);

            ServiceManager.Output.OutputString("General",
                                               string.Format(ShellSR.ApplicationStarted,
                                                             Process.GetCurrentProcess().StartTime,
                                                             startupStopwatch.Elapsed + startupDelay), false);

            // Posted to the current synchronization context, so the action runs after this idle
            // handler returns; this thread must have a current context.
            SynchronizationContext.Current.Post(RunStartupAction, startupAction);
        }

        protected override void RegisterCoreServices()
        {
            // Registered before the base core services, so anything the base sets up can already
            // resolve the visual style service; made when first asked for, as its style is read from
            // the Shell options, which the modules register.
            ServiceManager.Container.RegisterSingletone<StandaloneToolVisualStyleService, IVisualStyleService>();

            // The studio shows no Database Explorer (a host window, not rebuilt), as the command-line shell.
            ServiceManager.RegisterService<IExplorerService>(new Shell2.NoExplorerService());

            ServiceManager.RegisterService<Interfaces.Data.Controls.IDataViewService>(new Interfaces.Data.Controls.DataViewService());

            base.RegisterCoreServices();
        }

        protected override void RegisterCommandHandlers()
        {
            base.RegisterCommandHandlers();

            SytaTorStudioUI.RegisterCommandHandlers(CommandTarget);

            if (ServiceManager.Features.IsAvailable("DbObjectEditors"))
            {
                if (IsCommandAllowed("NewObject", "Standard"))
                {
                    CommandTarget.RegisterCommandHandlers("NewObject", "Standard", OnNewObject, OnNewObjectStatus);
                    CommandTarget.RegisterCommandHandlers("NewObjectNew", "Standard", OnNewObject, OnNewObjectStatus);
                }
            }

            CommandTarget.RegisterCommandHandlers("ShowStartPage", "Standard", OnShowStartPage, null);

            GetTrialLogic().RegisterCommandHandlers(CommandTarget);

            // SkinMenu gets only a status handler; choosing a style goes through the per-style
            // commands registered below.
            CommandTarget.RegisterCommandHandlers("SkinMenu", "Standard", null, OnSkinMenuStatus);

            foreach (var style in StandaloneToolVisualStyleService.AllStyles)
            {
                CommandTarget.RegisterCommandHandlers(style.ToString(), "Standard", OnVisualStyleExecute, OnVisualStyleStatus);
            }
        }

        protected override void OnStarted()
        {
            // The trial logic is notified before base.OnStarted runs.
            GetTrialLogic().OnShellStarted();

            base.OnStarted();
        }

        protected virtual bool IsCommandAllowed(string commandName, string commandGroup)
        {
            // The case-insensitive prefix covers both NewObject and NewObjectNew, which are
            // allowed only in a Normal IDE; every other command is allowed.
            if (commandName.StartsWith("NewObject", StringComparison.OrdinalIgnoreCase))
            {
                return ServiceManager.Shell.IdeType == IdeType.Normal;
            }

            return true;
        }

        protected virtual IActivationCommands CreateActivationCommands()
        {
            // No activation commands by default. A subclass can override this; GetTrialLogic reads
            // it lazily through GetActivationCommands.
            return null;
        }

        private static void OnShowStartPage(ICommand command, ref CommandStatus status, object parameter)
        {
            ServiceManager.Windows.FindToolWindow(ToolWindows.StartPage)?.Show();
        }

        private static void OnSkinMenuStatus(ICommand command, ref CommandStatus status, object parameter)
        {
            command.Visible = command.Enabled = true;
        }

        private bool saveProject(IProject project, SaveOptions saveOptions, bool force,
                                           bool silent)
        {
            if (project != null)
            {
                // A given project is saved on its own. A null project means every project in the
                // project service, and the result is false if there is no service.
                return SaveProjects(new[] { project }, saveOptions, force, silent);
            }

            var projectService = ServiceManager.Projects;

            return projectService != null && SaveProjects(projectService.Projects, saveOptions, force, silent);
        }

        private static void OnNewDefaultDocument(EventArgs e)
        {
            SytaTorStudioUI.CreateSqlDocument("Code");
        }

        private static void OnVisualStyleStatus(ICommand command, ref CommandStatus status, object parameter)
        {
            // Enum.Parse throws if the command name is not a VisualStyle member; the names come
            // from the per-style command registration.
            var style = (VisualStyle)Enum.Parse(typeof(VisualStyle), command.Name);

            command.Enabled = true;
            // Checked marks the style that is currently active.
            command.Checked = style == ServiceManager.VisualStyle.Style;
        }

        private static void OnVisualStyleExecute(ICommand command, ref CommandStatus status, object parameter)
        {
            // The value is written inside a Shell edit group, and FinishEditGroup in finally ends
            // the group even if parsing throws. The option group's SetValue passes the style
            // through EnsureStyleSupported.
            var options = ServiceManager.Options.StartEditGroup("Shell");

            try
            {
                var style = (VisualStyle)Enum.Parse(typeof(VisualStyle), command.Name);

                options.SetValue("VisualStyle", style);
            }
            finally
            {
                ServiceManager.Options.FinishEditGroup("Shell", true);
            }
        }

        private void RunStartupAction(object state)
        {
            var startupAction = (StartupAction)state;

            // Files from the command line are opened before the startup action runs.
            if (FilesToOpen != null && FilesToOpen.Count > 0)
            {
                foreach (var fileToOpen in FilesToOpen)
                {
                    OpenFile(fileToOpen, null);
                }
            }

            // Only these four actions run here; the restore actions were handled by
            // RestoreLatestSession in OnFirstIdle.
            switch (startupAction)
            {
                case StartupAction.CreateNewSql:
                    // Wait.Stop is in finally, so a failing command cannot leave the wait
                    // indicator running.
                    ServiceManager.Wait.Start();

                    try
                    {
                        ServiceManager.Commands.InvokeCommand("NewSql", "Standard", null);
                    }
                    finally
                    {
                        ServiceManager.Wait.Stop();
                    }

                    break;

                case StartupAction.CreateNewQuery:
                    ServiceManager.Wait.Start();

                    try
                    {
                        ServiceManager.Commands.InvokeCommand("NewQuery", "Standard", null);
                    }
                    finally
                    {
                        ServiceManager.Wait.Stop();
                    }

                    break;

                case StartupAction.ShowDataComparison:
                    ServiceManager.Wait.Start();

                    try
                    {
                        ServiceManager.Commands.InvokeCommand("DataComparison", CompareCommandGroup, null);
                    }
                    finally
                    {
                        ServiceManager.Wait.Stop();
                    }

                    break;

                case StartupAction.ShowSchemaComparison:
                    ServiceManager.Wait.Start();

                    try
                    {
                        ServiceManager.Commands.InvokeCommand("SchemaComparison", CompareCommandGroup, null);
                    }
                    finally
                    {
                        ServiceManager.Wait.Stop();
                    }

                    break;
            }

            // Raised after the files and the action, including when the action matches no case.
            Events.Shell.AfterFirstIdle(this);
        }

        private IActivationCommands GetActivationCommands()
        {
            return CreateActivationCommands();
        }

        private static void OnNewObject(ICommand command, ref CommandStatus status, object parameter)
        {
            var connection = DataConnectionUtils.GetCurrentConnection();
            // With no current connection the user may agree to create one. Declining, or a
            // creation that returns null, stops the command.
            if (connection == null && ServiceManager.Messages.AskQuestion(null, StudioSR.ConnectionRequired))
            {
                connection = Events.Connectivity.CreateConnection(Guid.Empty, null);
            }

            if (connection == null)
            {
                return;
            }

            // The connection is opened first. The form is then resolved from the provider's
            // container, with the connection support, an empty string and null as arguments.
            connection.ConnectionSupport.Open();
            var form = ServiceManager.GetContainer(connection.Provider).Resolve<IDialog>("NewObjectForm",
                new object[] { connection.ConnectionSupport, string.Empty, null });
            form.ShowDialog(ServiceManager.Windows.DialogOwner);
            status = CommandStatus.Default;
        }

        private static void OnNewObjectStatus(ICommand command, ref CommandStatus status, object parameter)
        {
            // Always visible and enabled; the IDE-type check runs once at registration, not on
            // each status query.
            command.Visible = true;
            command.Enabled = true;
            status = CommandStatus.Default;
        }
    }
}
