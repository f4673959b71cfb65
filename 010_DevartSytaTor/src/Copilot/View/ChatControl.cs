/*
 * Hosts a navigation frame with four pages (login, terms of service, license selection and chat),
 * whose controls are created only when the frame asks for them, each built from the same IoC
 * container. The MVVM context builds a ChatControlViewModel with that container as its constructor
 * argument. Triggers on the view model's ActiveView switch the selected page, and triggers on
 * IsWaiting show or dispose a loading overlay. Commands are forwarded to the current page's inner
 * control and rejected when it is not a command target.
 */
using System;
using System.Windows.Forms;
using DevExpress.Mvvm.POCO;
using DevExpress.Utils.MVVM;
using Devart.SytaTor.Copilot.View.Chat;
using LoginView = Devart.SytaTor.Copilot.View.Login.LoginControlDevX;
using TermsOfServicesView = CopilotViews.TermsOfServiceView;
using SelectLicenseView = CopilotViews.SelectLicenseView;
using Devart.SytaTor.Copilot.ViewModel;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Utils;
using Devart.Windows.Forms.XtraBars.Navigation;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.XtraWaitForm;

namespace Devart.SytaTor.Copilot.View {
    internal class ChatControl : DXtraUserControl, ICommandTarget {
        private readonly MVVMContext mvvmContext;
        private readonly DNavigationFrame navigationFrame;
        private readonly DToolTipController toolTipController;
        /// <summary>
        /// Holds the overlay handle from the last time IsWaiting became true; it is disposed when
        /// IsWaiting becomes false.
        /// </summary>
        private IDisposable loadingOverlay;
        public ChatControl(IIocContainer container) {
            toolTipController = new DToolTipController(this.Components) {
                AllowHtmlText = true,
                ImageList = ServiceManager.Images.ImageList,
                ToolTipType = DevExpress.Utils.ToolTipType.SuperTip
            };
            this.mvvmContext = new MVVMContext(this.Components) { 
                ContainerControl = this, 
                ViewModelType = typeof(ChatControlViewModel),
                ViewModelConstructorParameter = container
            };
            this.navigationFrame = new DNavigationFrame { Name = "navigationFrame" };
            // Page order here fixes the indices ShowView selects: 0 login, 1 terms, 2 license, 3
            // chat. nameof on an alias yields the alias name, so the page names are "LoginView",
            // "TermsOfServicesView", "SelectLicenseView" and "ChatView".
            this.navigationFrame.AddPage(string.Empty, nameof(LoginView)).Padding = System.Windows.Forms.Padding.Empty;
            this.navigationFrame.AddPage(string.Empty, nameof(TermsOfServicesView)).Padding = System.Windows.Forms.Padding.Empty;
            this.navigationFrame.AddPage(string.Empty, nameof(SelectLicenseView)).Padding = System.Windows.Forms.Padding.Empty;
            this.navigationFrame.AddPage(string.Empty, nameof(ChatView)).Padding = System.Windows.Forms.Padding.Empty;
            // The frame raises QueryControl when a page needs its control. The switch maps the
            // page name given to AddPage to a new view, and any other name throws
            // NotSupportedException.
            this.navigationFrame.QueryControl += (s, e) => {
                switch (e.ControlName) {
                    case nameof(LoginView):
                        e.Control = new LoginView(container) { Name = "loginView" }; break;
                    case nameof(TermsOfServicesView):
                        e.Control = new TermsOfServicesView(container) { Name = "termsOfServices" }; break;
                    case nameof(ChatView):
                        // Only the chat view receives the shared HTML super-tip controller created
                        // above.
                        e.Control = new ChatView(container, this.toolTipController) { Name = "chatView" }; break;
                    case nameof(SelectLicenseView): 
                        e.Control = new SelectLicenseView(container) { Name = "selectLicenseView" }; break;
                    default: throw new NotSupportedException($"Control '{e.ControlName}' is not supported.");
                }
                // Views that support a parent view model get this control's ChatControlViewModel
                // attached as their parent.
                if(e.Control is DevExpress.Mvvm.ISupportParentViewModel) e.Control.SetParentViewModel(this.ViewModel);
            };
            this.Controls.Add(this.navigationFrame);
            Scaling.AutoScale(this, AutoScaleMode.Font);
            var fluent = mvvmContext.OfType<ChatControlViewModel>();

            // Every change of ActiveView goes through ShowView, so a name it does not know throws
            // there.
            fluent.SetTrigger(vm => vm.ActiveView, view => this.ShowView(view));
            // The null-conditional covers a false value that arrives before any overlay was shown.
            fluent.SetTrigger(vm => vm.IsWaiting, x => { 
                if (x) { this.loadingOverlay = LoadingOverlay.ShowLoadingOverlay(this); } 
                else { this.loadingOverlay?.Dispose(); }
            });
        }

        private ChatControlViewModel ViewModel => this.mvvmContext.GetViewModel<ChatControlViewModel>();

        /// <summary>
        /// If the current page's inner control is null or does not implement ICommandTarget, the
        /// result is Rejected, which lets the hosting window fall back to its own handling.
        /// </summary>
        public CommandStatus InvokeCommand(ICommand command, object instance) => (this.navigationFrame.CurrentControlInner() as ICommandTarget)?.InvokeCommand(command, instance) ?? CommandStatus.Rejected;
        public CommandStatus UpdateCommand(ICommand command, object instance) => (this.navigationFrame.CurrentControlInner() as ICommandTarget)?.UpdateCommand(command, instance) ?? CommandStatus.Rejected;

        /// <summary>
        /// The int returned is just the index assigned. For example, "ChatView" sets
        /// SelectedPageIndex to 3 and yields 3, and the trigger ignores that value.
        /// </summary>
        private int ShowView(string view) => view switch {
            nameof(LoginView) => this.navigationFrame.SelectedPageIndex = 0,
            nameof(TermsOfServicesView) => this.navigationFrame.SelectedPageIndex = 1,
            nameof(SelectLicenseView) => this.navigationFrame.SelectedPageIndex = 2,
            nameof(ChatView) => this.navigationFrame.SelectedPageIndex = 3,
            _ => throw new NotSupportedException($"View '{view}' is not supported."),
        };
    }

}
