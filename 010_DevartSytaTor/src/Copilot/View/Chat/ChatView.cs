/*
 * Hosts the Copilot chat area: a toolbar of chat and menu buttons above a navigation frame with
 * three pages (messenger, chat list, license info), whose controls are built on demand when the
 * frame asks for them. An MVVMContext creates a ChatViewModel and passes the IoC container to its
 * constructor. Button clicks are bound to view-model methods, and a trigger on the view model's
 * ActiveView string moves the frame to the matching page. Shell commands go first to the control
 * on the current page and fall back to the view model when that page does not report them as
 * enabled.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using DevExpress.Utils.MVVM;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars.Navigation;
using Devart.SytaTor.Copilot.Resources;
using Devart.SytaTor.Copilot.View.Chat;
using ChatListView = Devart.SytaTor.Copilot.SessionsView;
using LicenseInfoView = CopilotViews.LicenseInfoView;
using Devart.SytaTor.Copilot.View.Login;
using Devart.SytaTor.Copilot.ViewModel;
using Devart.SytaTor.Copilot.ViewModel.Login;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.UI;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Drawing;
using Devart.Windows.Forms.XtraBars;
using Devart.Windows.Forms.XtraBars.Navigation;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.Data;
using Devart.SytaTor.Copilot.ViewModel.Chat;
using Devart.Shell.Integration;
using DevExpress.XtraBars;
using Devart.SytaTor.Copilot.Data;

#nullable enable
namespace Devart.SytaTor.Copilot.View.Chat
{
    public class ChatView : DXtraUserControl, ICommandTarget
    {
        private DBarButtonItem? _btNewChat;
        private DBarButtonItem? _btAllChats;
        private DBarButtonItem? _btDiscoverAllFeatures;
        private DBarButtonItem? _btSendFeedback;
        private DBarButtonItem? _btLicenseInfo;
        private DBarButtonItem? _btLogOut;
        private readonly MVVMContext _mvvmContext;
        private readonly NavigationFrame _frame;
        private ChatListView? _chatListView;
        private ChatMessengerView? _messengerView;
        private LicenseInfoView? _licenseNumberView;

        public ChatView(IIocContainer container, DevExpress.Utils.ToolTipController toolTipController)
        {
            // Create MVVMContext
            _mvvmContext = new MVVMContext(this.Components)
            {
                ContainerControl = this,
                ViewModelType = typeof(ChatViewModel),
                ViewModelConstructorParameter = container
            };

            // Create NavigationFrame
            _frame = new DNavigationFrame()
            {
                Name = "navigationFrame",
                AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False
            };
            // The order of these pages fixes the indexes that NavigateToView uses: messengerView
            // is 0, chatListView is 1 and licenseInfoView is 2, so reordering these calls changes
            // which page each view name shows.
            _frame.AddPage(string.Empty, "messengerView").Padding = Padding.Empty;
            _frame.AddPage(string.Empty, "chatListView").Padding = Padding.Empty;
            _frame.AddPage(string.Empty, "licenseInfoView").Padding = Padding.Empty;
            // Builds a page's control when the frame asks for it by name and keeps the new
            // instance in the matching field, so no view is constructed before its page is needed.
            _frame.QueryControl += (s, e) =>
            {
                if (e.ControlName == "messengerView")
                {
                    e.Control = _messengerView = new ChatMessengerView(container, toolTipController)
                    {
                        Name = "messengerView"
                    };
                }
                else if (e.ControlName == "chatListView")
                {
                    e.Control = _chatListView = new ChatListView(container, toolTipController)
                    {
                        Name = "chatListView"
                    };
                }
                else if (e.ControlName == "licenseInfoView")
                {
                    e.Control = _licenseNumberView = new LicenseInfoView(container)
                    {
                        Name = "licenseInfoView"
                    };
                    // The license view's Closed event is forwarded to the view model's
                    // LicenseInfoClosed command here because the view exists only from this point
                    // on.
                    _mvvmContext.OfType<ChatViewModel>()
                        .WithEvent(_licenseNumberView, nameof(LicenseInfoView.Closed))
                        .EventToCommand(v => v.LicenseInfoClosed);
                }
                // Every branch above sets e.Control, so each created view fills its page.
                e.Control.Dock = DockStyle.Fill;
            };
            this.Name = "ChatView";
            this.SuspendLayout();
            // InitializeComponent creates the button fields, so it must run before
            // PopulateViewModelCommands binds them; in the other order the bindings would get null
            // items.
            InitializeComponent();
            this.Controls.Add(_frame);
            this.ResumeLayout();
            Scaling.AutoScale(this, AutoScaleMode.Font);
            PopulateViewModelCommands();
        }

        /// <summary>
        /// Fetched from the context on each access rather than cached in a field.
        /// </summary>
        private ChatViewModel ViewModel => _mvvmContext.GetViewModel<ChatViewModel>();

        /// <summary>
        /// Example: if the current page returns any status other than Enabled for a command, the
        /// view model gets to handle it; if the page returns Enabled, the view model is skipped.
        /// The cast requires ChatViewModel to implement ICommandTarget and throws
        /// InvalidCastException otherwise.
        /// </summary>
        public CommandStatus InvokeCommand(ICommand command, object? instance)
        {
            CommandStatus commandStatus = CommandStatus.Ignored;
            if (_frame.GetCurrentControl() is ICommandTarget target)
            {
                commandStatus = target.InvokeCommand(command, instance);
            }
            if (commandStatus != CommandStatus.Enabled)
            {
                commandStatus = ((ICommandTarget)ViewModel).InvokeCommand(command, instance);
            }
            return commandStatus;
        }

        /// <summary>
        /// Uses the same page-then-view-model order as InvokeCommand, so the handler that reports a
        /// command's status is the one that runs it.
        /// </summary>
        public CommandStatus UpdateCommand(ICommand command, object? instance)
        {
            CommandStatus commandStatus = CommandStatus.Ignored;
            if (_frame.GetCurrentControl() is ICommandTarget target)
            {
                commandStatus = target.UpdateCommand(command, instance);
            }
            if (commandStatus != CommandStatus.Enabled)
            {
                commandStatus = ((ICommandTarget)ViewModel).UpdateCommand(command, instance);
            }
            return commandStatus;
        }

        private void PopulateViewModelCommands()
        {
            var fluentApi = this._mvvmContext.OfType<ChatViewModel>();

            fluentApi.BindCommand(_btNewChat, v => v.NewSession());
            fluentApi.BindCommand(_btAllChats, v => v.ShowChatList());
            fluentApi.BindCommand(_btLicenseInfo, v => v.ShowLicenseInfo());
            fluentApi.BindCommand(_btLogOut, v => v.SignOut());
            fluentApi.BindCommand(_btDiscoverAllFeatures, v => v.DiscoverAllFeatures());
            fluentApi.BindCommand(_btSendFeedback, v => v.SendFeedback());

            // Each change to ActiveView switches the frame's page, so the view model may only set
            // names that NavigateToView accepts.
            fluentApi.SetTrigger(v => v.ActiveView, viewName => NavigateToView(viewName));
        }

        /// <summary>
        /// Only All Chats and New Chat sit directly on the top toolbar, with caption and glyph. The
        /// other four buttons are in a right-aligned overflow menu shown as an icon, with group
        /// separators before Discover All Features and Log Out.
        /// </summary>
        private void InitializeComponent()
        {
            DBarManager barManager = new DBarManager(this.Components)
            {
                Form = this
            };

            _btNewChat = new DBarButtonItem(barManager, CopilotSR.ChatViewNewChatCommand)
            {
                Name = "btNewChat",
                PaintStyle = BarItemPaintStyle.CaptionGlyph,
                ImageOptions =
                {
                    SvgImage = Devart.SytaTor.Copilot.Resources.Images.NewChat,
                    SvgImageSize = Devart.Windows.Forms.Drawing.ImageResource.Size_16x16
                },
            };

            _btAllChats = new DBarButtonItem(barManager, CopilotSR.ChatViewAllChatsCommand)
            {
                Name = "btAllChats",
                PaintStyle = BarItemPaintStyle.CaptionGlyph,
                ImageOptions =
                {
                    SvgImage = Devart.SytaTor.Copilot.Resources.Images.ChatList,
                    SvgImageSize = Devart.Windows.Forms.Drawing.ImageResource.Size_16x16
                }
            };
            _btDiscoverAllFeatures = new DBarButtonItem(barManager, CopilotSR.DiscoverAllFeaturesCommandText) { Name = "btDiscoverAllFeatures" };
            _btSendFeedback = new DBarButtonItem(barManager, CopilotSR.SendFeedbackCommandText) { Name = "btSendFeedback" };
            _btLicenseInfo = new DBarButtonItem(barManager, CopilotSR.LicenseInfoCommand) { Name = "btLicenseInfo" };
            _btLogOut = new DBarButtonItem(barManager, CopilotSR.ChatViewLogOutCommand) { Name = "btLogOut" };

            var btMenu = new DBarSubItem(barManager, null)
            {
                Name = "btMenu",
                Alignment = BarItemLinkAlignment.Right,
                AllowDrawArrow = DevExpress.Utils.DefaultBoolean.False,
                PaintStyle = BarItemPaintStyle.CaptionInMenu,
                ImageOptions =
                {
                    SvgImage = (SvgImage)Devart.Windows.Forms.Properties.Resources.More,
                    SvgImageSize = Devart.Windows.Forms.Drawing.ImageResource.Size_16x16
                }
            };

            btMenu.AddItem(_btDiscoverAllFeatures).BeginGroup = true;
            btMenu.AddItem(_btSendFeedback);
            btMenu.AddItem(_btLicenseInfo);
            btMenu.AddItem(_btLogOut).BeginGroup = true;

            var mainToolbar = new DBar(barManager);
            mainToolbar.BarName = "AiAssistantToolbar";
            mainToolbar.DockStyle = BarDockStyle.Top;
            mainToolbar.OptionsBar.AllowQuickCustomization = false;
            mainToolbar.OptionsBar.DrawDragBorder = false;
            mainToolbar.OptionsBar.UseWholeRow = true;
            mainToolbar.AddItem(_btAllChats);
            mainToolbar.AddItem(_btNewChat);
            mainToolbar.AddItem(btMenu);
        }

        /// <summary>
        /// Maps the view model's lowercase view names to page indexes. Each arm is an assignment,
        /// whose value is the index, so the method returns an int. For example, "chatlist" sets
        /// SelectedPageIndex to 1 and returns 1, and an unknown name throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private int NavigateToView(string viewName)
        {
            return viewName switch
            {
                "messenger" => this._frame.SelectedPageIndex = 0,
                "chatlist" => this._frame.SelectedPageIndex = 1,
                "licenseinfo" => this._frame.SelectedPageIndex = 2,
                _ => throw new ArgumentOutOfRangeException(nameof(viewName)),
            };
        }
    }
}
