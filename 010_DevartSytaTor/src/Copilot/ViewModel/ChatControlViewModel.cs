/*
 * Keeps track of which top-level Copilot screen should be shown and whether a sign-out is in
 * progress, by listening to the CopilotModel resolved from the container. Changes to the model's
 * User switch ActiveView between the login and chat screens and restart the license check, either
 * for the new user's license number or for none. LoadingStatus changes set IsWaiting. The internal
 * ...Visible methods let other code switch to the license selection, login, chat or terms screen
 * by setting the same ActiveView string.
 */
using System;
using System.ComponentModel;
using DevExpress.Utils.MVVM;
using Devart.SytaTor.Copilot.Data;
using Devart.Shell;
using Devart.Shell.UI;
using Devart.Windows.Forms;
using Devart.ComponentModel;
using Devart.ComponentModel.MVVM;
using Devart.Windows.Forms.Data;
using Devart.SytaTor.Copilot.ViewModel.Chat;
using Devart.SytaTor.Copilot.ViewModel.Login;
using Devart.SytaTor.Copilot.View.Chat;
using Devart.SytaTor.Copilot.View.Login;

#nullable enable
namespace Devart.SytaTor.Copilot.ViewModel
{
    public class ChatControlViewModel : ViewModelBase
    {
        private readonly IIocContainer _container;
        private readonly CopilotModel _model;
        private String _activeView;
        private Status? _status;
        private bool _isWaiting;

        /// <summary>
        /// Sets the starting screen to LoginView without checking whether the model already has a
        /// user, so the chat screen appears only after User next changes.
        /// </summary>
        public ChatControlViewModel(IIocContainer container)
        {
            _container = Argument.VerifyNotNull(container, nameof(container));
            _model = _container.Resolve<CopilotModel>();
            _model.PropertyChanged += OnModelPropertyChanged;
            this.ActiveView = "LoginView";
        }

        public virtual bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetPropertyValue(ref this._isWaiting, value); }
        }

        public virtual String ActiveView
        {
            get { return this._activeView; }
            set { this._activeView = value; }
        }

        public virtual Status? Status
        {
            get { return this._status; }
            set { this._status = value; }
        }

        private void OnModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CopilotModel.LoadingStatus))
            {
                // Only SignOut and None change IsWaiting; any other loading status leaves it as it
                // was.
                if (this._model.LoadingStatus == CopilotModelLoadingStatus.SignOut)
                {
                    this.IsWaiting = true;
                }
                else if (this._model.LoadingStatus == CopilotModelLoadingStatus.None)
                {
                    this.IsWaiting = false;
                }
            }
            else if (e.PropertyName == nameof(CopilotModel.User))
            {
                var licenseManager = _container.Resolve<LicenseManagerModel>();
                // When the user is gone, the license check restarts with no license number, and
                // the license data and Status are cleared before the login screen is shown.
                if (this._model.User == null)
                {
                    licenseManager.StartLicenseCheckServer(null);
                    licenseManager.SetData(null);
                    this.Status = null;
                    this.LoginViewVisible();
                }
                else
                {
                    // Reads User.License without a null check, so a signed-in user must carry a
                    // license; its number is passed to the license check before the chat screen is
                    // shown.
                    licenseManager.StartLicenseCheckServer(this._model.User.License.LicenseNumber);
                    this.ChatViewVisible();
                }
            }
        }

        internal void SelectLicenseViewVisible()
        {
            this.ActiveView = "SelectLicenseView";
        }

        internal void LoginViewVisible()
        {
            this.ActiveView = "LoginView";
        }

        internal void ChatViewVisible()
        {
            this.ActiveView = "ChatView";
        }

        internal void TermsOfServicesViewVisible()
        {
            this.ActiveView = "TermsOfServicesView";
        }
    }
}
