/*
 * Drives the AI assistant pane, switching ActiveView between the messenger, chat list and license
 * info views. The AllChats and NewChat commands in the AiAssistant group are handled here through
 * a CommandTargetHelper. Changes on the shared CopilotModel are handled on the UI thread and
 * refresh whether a new chat may be started. ActiveView is virtual, so DevExpress POCO generation
 * calls OnActiveViewChanged on each change, and that refreshes the commands whose can-execute
 * checks read the view.
 */
using System.ComponentModel;
using Devart.ComponentModel;
using Devart.SytaTor.Copilot.Data;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;
using DevExpress.Mvvm.POCO;

namespace Devart.SytaTor.Copilot.ViewModel.Chat
{
    public class ChatViewModel
        : ICommandTarget
    {
        public const string ChatMessengerView = "messenger";
        public const string ChatListView = "chatlist";
        public const string LicenseInfoView = "licenseinfo";

        readonly IIocContainer _container;
        readonly CommandTargetHelper _commandHelper;
        readonly CopilotModel _copilotModel;
        string _activeView;

        public ChatViewModel(IIocContainer container)
        {
            _container = Argument.VerifyNotNull(container, nameof(container));
            _commandHelper = new CommandTargetHelper();
            _copilotModel = container.Resolve<CopilotModel>();
            _copilotModel.PropertyChanged += coilotModelPropertyChanged;
            // The chat list command has no update handler; NewChat's update handler enables it
            // through CanNewSession.
            _commandHelper.RegisterCommandHandlers("AllChats", "AiAssistant", HandleShowChatListCommand, null);
            _commandHelper.RegisterCommandHandlers("NewChat", "AiAssistant", HandleNewSessionCommand, HandleUpdateNewSessionCommand);
        }

        public virtual string ActiveView
        {
            get { return _activeView; }
            set { _activeView = value; }
        }

        /// <summary>
        /// Goes through the shell command service using the name and group registered in the
        /// constructor, so HandleNewSessionCommand does the work when this target receives the
        /// command.
        /// </summary>
        public void NewSession()
        {
            ServiceManager.Commands.InvokeCommand("NewChat", "AiAssistant");
        }

        public bool CanNewSession()
        {
            CopilotSessionModel activeSession = _copilotModel.ActiveSession;

            // Example: a session that still has its default name in the messenger view gives
            // false; after it is renamed, or while the chat list is shown, this gives true.
            return (activeSession != null && !activeSession.HasDefaultName) || ActiveView == ChatListView;
        }


        public void ShowChatList()
        {
            ServiceManager.Commands.InvokeCommand("AllChats", "AiAssistant");
        }

        public void ShowLicenseInfo()
        {
            // The active session is saved before the license view replaces the chat.
            _copilotModel.ActiveSession?.Save();
            ActiveView = LicenseInfoView;
        }

        public void SignOut()
        {
            _copilotModel.SignOutAsync();
        }

        public void DiscoverAllFeatures()
        {
            ServiceManager.Commands.InvokeCommand("DiscoverFeatures", "AiAssistant");
        }

        public void SendFeedback()
        {
            ServiceManager.Commands.InvokeCommand("SendFeeedback", "AiAssistant");
        }

        public bool CanShowChatList()
        {
            return ActiveView != ChatListView;
        }

        public bool CanShowLicenseInfo()
        {
            return ActiveView != LicenseInfoView;
        }

        public void LicenseInfoClosed()
        {
            ActiveView = ChatMessengerView;
        }

        /// <summary>
        /// Both command calls are forwarded to the helper, which dispatches them to the handlers
        /// registered in the constructor.
        /// </summary>
        CommandStatus ICommandTarget.UpdateCommand(ICommand command, object instance)
        {
            return _commandHelper.UpdateCommand(command, instance);
        }

        CommandStatus ICommandTarget.InvokeCommand(ICommand command, object instance)
        {
            return _commandHelper.InvokeCommand(command, instance);
        }

        protected virtual void OnActiveViewChanged()
        {
            this.RaiseCanExecuteChanged(x => x.ShowChatList());
            this.RaiseCanExecuteChanged(x => x.ShowLicenseInfo());
            this.RaiseCanExecuteChanged(x => x.NewSession());
        }

        void coilotModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The update runs through InvokeIfRequired so that view model state is changed on the
            // UI thread.
            ServiceManager.SyncInvoke.InvokeIfRequired(() =>
            {
                if (e.PropertyName == "ActiveSession")
                {
                    ActiveView = ChatMessengerView;
                }

                // Raised for any property, because CanNewSession depends on the active session and
                // its name.
                this.RaiseCanExecuteChanged(x => x.NewSession());
            }, true);
        }

        void HandleShowChatListCommand(ICommand c, ref CommandStatus status, object p)
        {
            // Save comes before ClearActiveSession so the current chat is stored before the model
            // drops it.
            _copilotModel.ActiveSession?.Save();
            _copilotModel.ClearActiveSession();
            ActiveView = ChatListView;
        }

        void HandleNewSessionCommand(ICommand c, ref CommandStatus status, object p)
        {
            _copilotModel.StartNewSessionAsync();
        }

        void HandleUpdateNewSessionCommand(ICommand c, ref CommandStatus status, object p)
        {
            // Only Enabled is set; the status passed by reference is left unchanged.
            c.Enabled = CanNewSession();
        }
    }
}
