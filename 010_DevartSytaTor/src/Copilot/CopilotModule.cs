/*
 * Wires the AI assistant into the shell: it registers the assistant commands, gives each one an
 * invoke handler and usually an update handler that sets visibility and enablement, and turns a
 * code-editor selection or a selected error into a PromptPayload sent through the default
 * messenger. The model, the window service and the zero-based flag are created as lazy values in
 * Attach, so Attach has to run before any handler or private property is read. Prompt-sending
 * handlers show the assistant tool window first and then send their message. A license event
 * subscription signs the user out when the license is lost, and Detach disposes the handle that
 * holds it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Mvvm;
using Devart.ComponentModel;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.View;
using Devart.SytaTor.Copilot.ViewModel;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Common;
using Devart.Shell.Integration.Interfaces;
using CopilotViews;

namespace Devart.SytaTor.Copilot
{
    /// <summary>
    /// The constructor only stores the container; every other field stays null until Attach assigns
    /// it.
    /// </summary>
    public abstract class CopilotModule : ModuleBase
    {
        /// <summary>
        /// Evaluated once on first use and then cached, so a later change in the error list's
        /// numbering is not picked up.
        /// </summary>
        private Lazy<bool> isZeroBased;

        private readonly IIocContainer container;

        private Lazy<IWindowService> windowService;

        private Lazy<CopilotModel> copilot;

        /// <summary>
        /// Handle returned by DoWhenServiceCreated; it carries the unsubscribe delegate given with
        /// it and is disposed in Detach.
        /// </summary>
        private IDisposable eventsHandle;

        /// <summary>
        /// Kept so the teardown delegate can unsubscribe exactly the handler that was subscribed.
        /// </summary>
        private SubscriptionToken licenseInfoSubscription;

        public CopilotModule(IIocContainer container)
        {
            this.container = Argument.VerifyNotNull<IIocContainer>(container, "container");
        }

        private IWindowService WindowService
        {
            get
            {
                return this.windowService.Value;
            }
        }

        private CopilotModel Copilot
        {
            get
            {
                return this.copilot.Value;
            }
        }

        private bool IsZeroBased
        {
            get
            {
                return this.isZeroBased.Value;
            }
        }

        /// <summary>
        /// Requires a user and no load in progress; while LoadingStatus is anything other than
        /// None, both this and IsReadyToLogin are false.
        /// </summary>
        private bool IsLoggedIn
        {
            get
            {
                return this.Copilot.User != null && this.Copilot.LoadingStatus == CopilotModelLoadingStatus.None;
            }
        }

        private bool IsChatSessionActivated
        {
            get
            {
                return this.Copilot.ActiveSession != null;
            }
        }

        /// <summary>
        /// True only with no user and nothing loading, so the sign-in command is hidden during a
        /// load as well as after sign-in.
        /// </summary>
        private bool IsReadyToLogin
        {
            get
            {
                return this.Copilot.User == null && this.Copilot.LoadingStatus == CopilotModelLoadingStatus.None;
            }
        }

        public override void Attach(IShellIntegration shellIntegration)
        {
            base.Attach(shellIntegration);
            // Resolution of the model and services is deferred until a handler or property first
            // needs them.
            this.copilot = new Lazy<CopilotModel>(() => this.container.Resolve<CopilotModel>(new object[0]));
            this.windowService = new Lazy<IWindowService>(() => ServiceManager.GetService<IWindowService>());
            this.isZeroBased = new Lazy<bool>(delegate ()
            {
                // An error list that is not ITextNavigable is treated as one-based, which makes
                // GetErrorStatement shift positions by one.
                ITextNavigable textNavigable = ServiceManager.ErrorList as ITextNavigable;
                return textNavigable != null && textNavigable.IsZeroBased;
            });
            // The first delegate subscribes to LicenseInfoEvent on the events service and stores
            // the token; the second uses that token to unsubscribe.
            this.eventsHandle = ServiceManager.DoWhenServiceCreated<IEventsService>(delegate (IEventsService e)
            {
                this.licenseInfoSubscription = e.GetEvent<LicenseInfoEvent>().Subscribe(delegate (LicenseInfoEventArgs args)
                {
                    this.OnLicenseInfoEvent(args);
                });
            }, delegate (IEventsService e)
            {
                e.GetEvent<LicenseInfoEvent>().Unsubscribe(this.licenseInfoSubscription);
            });
            // Several command names share a handler pair, and those handlers branch on
            // command.Name, so each name here must match the string tested inside the handler and
            // the name used in RegisterCommands.
            base.CommandTarget.RegisterCommandHandlers("SignIn", "AiAssistant", this.SignInAiAssistant_Invoke, this.SignInAiAssistant_Update);
            base.CommandTarget.RegisterCommandHandlers("OpenChat", "AiAssistant", this.ShowAiAssistant_Invoke, this.ShowAiAssistant_Update);
            base.CommandTarget.RegisterCommandHandlers("Window", "AiAssistant", this.ShowAiAssistant_Invoke, this.ShowAiAssistant_Update);
            base.CommandTarget.RegisterCommandHandlers("DiscoverFeatures", "AiAssistant", this.DiscoverFeatures_Invoke, null);
            base.CommandTarget.RegisterCommandHandlers("SendFeeedback", "AiAssistant", this.SendFeedback_Invoke, null);
            base.CommandTarget.RegisterCommandHandlers("SendTo", "AiAssistant", this.AiAssistantCodeEditorAction_Invoke, this.AiAssistantCodeEditorAction_Update);
            base.CommandTarget.RegisterCommandHandlers("ExplainCode", "AiAssistant", this.AiAssistantCodeEditorAction_Invoke, this.AiAssistantCodeEditorAction_Update);
            base.CommandTarget.RegisterCommandHandlers("OptimizeCode", "AiAssistant", this.AiAssistantCodeEditorAction_Invoke, this.AiAssistantCodeEditorAction_Update);
            base.CommandTarget.RegisterCommandHandlers("FixProblem", "AiAssistant", this.AiAssistantCodeEditorAction_Invoke, this.AiAssistantCodeEditorAction_Update);
            base.CommandTarget.RegisterCommandHandlers("ExplainErrorNewChat", "AiAssistant", this.AiAssistantErrorListAction_Invoke, this.AiAssistantErrorListAction_Update);
            base.CommandTarget.RegisterCommandHandlers("ExplainErrorCurrentChat", "AiAssistant", this.AiAssistantErrorListAction_Invoke, this.AiAssistantErrorListAction_Update);
        }

        public override void Detach()
        {
            base.Detach();
            // eventsHandle is null if Attach never ran; Detach then returns without disposing
            // anything.
            IDisposable disposable = this.eventsHandle;
            if (disposable == null)
            {
                return;
            }
            disposable.Dispose();
        }

        public override void RegisterCommands(ICommandsIntegration commands)
        {
            base.RegisterCommands(commands);
            commands.AddGroup("AiAssistant");
            // The popup and the Window command both pass 4700, the same value
            // CopilotToolWindowInfo uses for its ImageDescriptor; the other commands pass -1.
            commands.Add("AiAssistant", "AiAssistant", "AiAssistant", CopilotSR.MenuPopupAiAssistantText, string.Empty, 4700);
            commands.Add("SignIn", "AiAssistant", "AiAssistant", CopilotSR.SignInCommandText, string.Empty, -1);
            commands.Add("DiscoverFeatures", "AiAssistant", "AiAssistant", CopilotSR.DiscoverAllFeaturesCommandText, string.Empty, -1);
            commands.Add("SendFeeedback", "AiAssistant", "AiAssistant", CopilotSR.SendFeedbackCommandText, string.Empty, -1);
            commands.Add("AllChats", "AiAssistant", "AiAssistant", CopilotSR.ChatViewAllChatsCommand, string.Empty, -1);
            commands.Add("NewChat", "AiAssistant", "AiAssistant", CopilotSR.ChatViewNewChatCommand, string.Empty, -1);
            commands.Add("Window", "AiAssistant", "AiAssistant", CopilotSR.CopilotWindowCaption, string.Empty, 4700);
            commands.Add("OpenChat", "AiAssistant", "AiAssistant", CopilotSR.OpenChatWindowText, string.Empty, -1);
            // Editor and error-list actions go into the Edit category with tooltips; their enabled
            // state comes from the update handlers registered in Attach.
            commands.Add("ExplainCode", "AiAssistant", "Edit", CopilotSR.ExplainCmdText, CopilotSR.ExplainCmdToolTip, -1, CommandBehaviour.Dynamic);
            commands.Add("OptimizeCode", "AiAssistant", "Edit", CopilotSR.OptimizeCmdText, CopilotSR.OptimizeCmdToolTip, -1, CommandBehaviour.Dynamic);
            commands.Add("FixProblem", "AiAssistant", "Edit", CopilotSR.FixCmdText, CopilotSR.FixCmdToolTip, -1, CommandBehaviour.Dynamic);
            commands.Add("SendTo", "AiAssistant", "Edit", CopilotSR.SendToCmdText, CopilotSR.SendToCmdToolTip, -1, CommandBehaviour.Dynamic);
            commands.Add("ExplainErrorNewChat", "AiAssistant", "Edit", CopilotSR.ExplainErrorNewChatCmdText, CopilotSR.ExplainErrorNewChatCmdToolTip, -1, CommandBehaviour.Dynamic);
            commands.Add("ExplainErrorCurrentChat", "AiAssistant", "Edit", CopilotSR.ExplainErrorCurrentChatCmdText, CopilotSR.ExplainErrorCurrentChatCmdToolTip, -1, CommandBehaviour.Dynamic);
        }

        private void SignInAiAssistant_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            // The window is shown first, then LoadPromptEventArgs is sent through SendSignIn.
            this.ShowAiAssistantWindow();
            this.SendSignIn();
        }

        private void SignInAiAssistant_Update(ICommand command, ref CommandStatus status, object instance)
        {
            // Only Visible is set here; Enabled is left as it is.
            command.Visible = this.IsReadyToLogin;
        }

        private void ShowAiAssistant_Update(ICommand command, ref CommandStatus status, object instance)
        {
            // Window and OpenChat are enabled with Normal status whatever the sign-in state.
            command.Enabled = true;
            status = CommandStatus.Normal;
        }

        private void ShowAiAssistant_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            this.ShowAiAssistantWindow();
        }

        private void DiscoverFeatures_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            // A LinkHandler is resolved on every call and opens the link registered under the
            // DiscoverAllFeatures key.
            this.container.Resolve<LinkHandler>(new object[0]).OpenLink("DiscoverAllFeatures");
        }

        private void SendFeedback_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            IProductInfo productInfo = ServiceManager.Shell.ProductInfo;
            // The product info must also implement ILicenseInfo or the cast throws; the dialog
            // gets the owner's email and the AnalyticsProvider string and is disposed once the
            // modal call returns.
            using (FeedbackDialog feedbackDialog = new FeedbackDialog(((ILicenseInfo)productInfo).Owner.Email, productInfo.GetString("AnalyticsProvider")))
            {
                feedbackDialog.ShowDialog(ServiceManager.Windows.DialogOwner);
            }
        }

        private void AiAssistantCodeEditorAction_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            // Maps ExplainCode to ExplainSelection, OptimizeCode to OptimizeSelection, FixProblem
            // to FixSelection and SendTo to SendToNewChat; any other name gives null, and the
            // method returns.
            string localAction = (command.Name == "ExplainCode") ? "ExplainSelection" : ((command.Name == "OptimizeCode") ? "OptimizeSelection" : ((command.Name == "FixProblem") ? "FixSelection" : ((command.Name == "SendTo") ? "SendToNewChat" : null)));

            if (string.IsNullOrEmpty(localAction))
            {
                return;
            }

            // Null means no code editor is active or its selection is empty; the window is then
            // neither shown nor sent a prompt.
            string codeEditorSelection = this.GetCodeEditorSelection();
            if (codeEditorSelection == null)
            {
                return;
            }

            this.ShowAiAssistantWindow();
            // The flag is true only for SendTo, the same position that the error-list handler
            // fills with openNewSession; the selected text travels under the SELECTION key.
            Messenger.Default.Send(new PromptPayload(localAction, command.Name == "SendTo", new KeyValuePair<string, object>[]
            {
                new KeyValuePair<string, object>("SELECTION", codeEditorSelection)
            }));
        }

        private void AiAssistantCodeEditorAction_Update(ICommand command, ref CommandStatus status, object instance)
        {
            // Explain, optimize and fix also need an active chat session; SendTo needs only a
            // selection and a signed-in user.
            bool requiresChatSession = command.Name == "ExplainCode" || command.Name == "OptimizeCode" || command.Name == "FixProblem";
            this.UpdateAiAssistantCommand(command, this.IsCodeEditorTextSelected(), requiresChatSession);
        }

        private void AiAssistantErrorListAction_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            if (command.Name != "ExplainErrorCurrentChat" && command.Name != "ExplainErrorNewChat")
            {
                return;
            }

            // The selection is read again at invoke time; if it is gone, nothing is shown or sent.
            IError selectedError = ServiceManager.ErrorList.SelectedError;
            if (selectedError == null)
            {
                return;
            }
            this.ShowAiAssistantWindow();

            // ERROR is always present and SELECTION is added only for a non-empty statement, so
            // the list holds one or two entries.
            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("ERROR", selectedError.Description)
            };

            // GetErrorStatement returns an empty string when the error's provider is not a code
            // editor; both null and empty skip SELECTION.
            string errorStatement = this.GetErrorStatement(selectedError);
            if (errorStatement != null && errorStatement.Length > 0)
            {
                list.Add(new KeyValuePair<string, object>("SELECTION", errorStatement));
            }

            bool openNewSession = command.Name == "ExplainErrorNewChat";
            // Two entries mean a statement was found. For example, an error whose provider is a
            // code editor with a statement at its position sends ExplainStatementError with ERROR
            // and SELECTION, while an error without such a provider sends ExplainError with ERROR
            // only.
            if (list.Count == 2)
            {
                Messenger.Default.Send(new PromptPayload("ExplainStatementError", openNewSession, list));
                return;
            }

            Messenger.Default.Send(new PromptPayload("ExplainError", openNewSession, list));
        }

        private void AiAssistantErrorListAction_Update(ICommand command, ref CommandStatus status, object instance)
        {
            // Only the current-chat variant needs an active session; the new-chat variant needs
            // just a selected error.
            bool requiresChatSession = command.Name == "ExplainErrorCurrentChat";
            this.UpdateAiAssistantCommand(command, this.IsErrorListItemSelected(), requiresChatSession);
        }

        /// <summary>
        /// Visible depends only on a user existing, while Enabled also needs IsLoggedIn, the
        /// caller's condition and, when requested, an active session. Example: a user is present, a
        /// load is running and text is selected, so the command is visible but disabled.
        /// </summary>
        private void UpdateAiAssistantCommand(ICommand command, bool enabledCondition, bool requiresChatSession = false)
        {
            command.Visible = (this.Copilot.User != null);
            command.Enabled = (this.IsLoggedIn && enabledCondition);
            if (requiresChatSession)
            {
                command.Enabled = (command.Enabled && this.IsChatSessionActivated);
            }
        }

        private void OnLicenseInfoEvent(LicenseInfoEventArgs args)
        {
            // Acts only when the license is lost and a user is signed in; SignOutAsync is started
            // without waiting for it.
            if (!args.IsLicensed && this.Copilot.User != null)
            {
                this.Copilot.SignOutAsync();
            }
        }
        private void ShowAiAssistantWindow()
        {
            // If the tool window is not found, nothing is shown, and callers still send their
            // message.
            IToolWindow infoWindow = ServiceManager.Windows.FindToolWindow(ToolWindows.AiAssistant);

            infoWindow?.Show();
        }

        private bool IsCodeEditorTextSelected()
        {
            // A missing active document window, or a document that is not a code editor, counts as
            // no selection.
            ICodeEditorHost codeEditorHost = this.WindowService.ActiveDocumentWindow?.Document as ICodeEditorHost;
            return codeEditorHost != null && !codeEditorHost.Selection.IsEmpty;
        }

        private bool IsErrorListItemSelected()
        {
            return ServiceManager.ErrorList.SelectedError != null;
        }

        private string GetCodeEditorSelection()
        {
            ICodeEditorHost codeEditorHost = this.WindowService.ActiveDocumentWindow?.Document as ICodeEditorHost;
            if (codeEditorHost == null || codeEditorHost.Selection.IsEmpty)
            {
                return null;
            }
            // Returns the text between the selection's start and end points.
            return codeEditorHost.GetSpanText(codeEditorHost.Selection.Start, codeEditorHost.Selection.End);
        }

        private string GetErrorStatement(IError error)
        {
            ICodeEditorHost codeEditorHost = error.ErrorProvider as ICodeEditorHost;
            if (codeEditorHost == null)
            {
                return string.Empty;
            }

            // When the error list is not zero-based, both coordinates are lowered by one; for
            // example, a span starting at (5, 3) looks up the statement at (4, 2).
            return codeEditorHost.GetStatementByPosition(
                this.IsZeroBased
                ? error.Span.Start
                : new Point(error.Span.Start.X - 1, error.Span.Start.Y - 1));
        }

        private void SendSignIn()
        {
            // Sends a new LoadPromptEventArgs through the default messenger with no data attached.
            Messenger.Default.Send(new LoadPromptEventArgs());
        }
    }
}
