/*
 * Hosts a chat panel in which a grid's items view renders each message view model as HTML, with a
 * status label below it and an HTML typing box that wraps a multi-line editor. Everything is bound
 * through one binder to a ChatMessengerViewModel. The constructor first builds the controls, then
 * lays them out, then wires bindings, commands, triggers and editor auto-height, because the
 * wiring steps use fields the builders assign. View-model triggers drive UI state, and popups are
 * created lazily and placed above the clicked HTML element. The nested items view merges refresh
 * requests through a 200 ms timer, and the nested styles split cached HTML templates around a text
 * placeholder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Html;
using DevExpress.Utils.MVVM;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Items;
using Devart.ComponentModel.Data;
using Devart.SytaTor.Copilot.Data.Chat;
using Devart.SytaTor.Copilot.Resources;
using Devart.SytaTor.Copilot.View.Attach;
using Devart.SytaTor.Copilot.ViewModel.Chat;
using Devart.SytaTor.Copilot.ViewModel.Message;
using Devart.Shell;
using Devart.Shell.UI.XtraBars;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.XtraBars;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.XtraGrid;
using Devart.Windows.Forms.XtraWaitForm;

namespace Devart.SytaTor.Copilot.View.Chat
{
    /// <summary>
    /// Builds its whole control tree in code and talks to its view model only through viewBinder:
    /// control events go to commands, and view-model properties go to controls or trigger
    /// callbacks.
    /// </summary>
    public class ChatMessengerView : DXtraUserControl
    {
        /// <summary>
        /// Creates and holds the ChatMessengerViewModel, passing the container to its constructor;
        /// GetViewModel and every binding in this class read the view model through it.
        /// </summary>
        private readonly ViewModel.Attach.HtmlContextExtension viewBinder;
        private readonly ToolTipController tooltipController;

        private UI.ChatRichTextControl loadingControl;
        private AttachDatabasePanel attachDatabaseControl;
        /// <summary>
        /// Nothing in these popups exists until .Value is first read, and attachDatabaseControl and
        /// webSourcesControl stay null until then, so code that uses those fields must read the
        /// matching Lazy first.
        /// </summary>
        private readonly Lazy<PopupControlContainer> attachPopupContainer;
        private readonly Lazy<AttachedDatabaseBarItemControl> attachedDatabaseView;
        private CopilotViews.WebSearchModelsView webSourcesControl;
        private readonly Lazy<PopupControlContainer> webSourcesPopupContainer;
        private readonly DStatusLabelControl lbStatus;
        /// <summary>
        /// Handle to the overlay shown while IsLoading is true; ShowWaitPanel disposes it when
        /// loading ends.
        /// </summary>
        private IDisposable loadingOverlay;
        private DGridControl gridControl;
        private MessagesItemsView messagesItemsView;
        private HtmlContentControl typingBox;
        /// <summary>
        /// Typed to the view model class so edMessage can bind to MessageText; the actual
        /// view-model object is supplied later by SetObjectDataSourceBinding.
        /// </summary>
        private BindingSource viewModelBindingSource;
        private NewLineSupportTextEdit edMessage;
        private DPopupMenu contextMenu;
        private BarButtonItem copyMesageBarButton;

        /// <summary>
        /// The order matters: the Initialize methods assign gridControl, typingBox, edMessage,
        /// loadingControl and the menu button, and the layout, SetBindings, SetCommandBindings and
        /// ConfigureEditor calls all dereference those fields.
        /// </summary>
        public ChatMessengerView(IIocContainer container, ToolTipController toolTipController)
        {
            tooltipController = toolTipController;

            viewBinder = new ViewModel.Attach.HtmlContextExtension(Components)
            {
                ContainerControl = this,
                ViewModelType = typeof(ChatMessengerViewModel),
                ViewModelConstructorParameter = container,
            };

            var imageStrip = new BitmapBarManager(Components) { Form = this };

            var tlpLayout = new DTableLayoutPanel { Name = "tlpLayout", Dock = DockStyle.Fill };
            InitializeMessenger();
            InitializeMessageBox();
            InitializeContextMenu(imageStrip);

            // The lambdas capture the container and the shared bar manager, so each popup is built
            // with them on first display rather than at startup.
            attachPopupContainer = new Lazy<PopupControlContainer>(() => CreateAttachDatabaseControl(container, imageStrip));
            attachedDatabaseView = new Lazy<AttachedDatabaseBarItemControl>(() => CreateAttachedDatabaseView(imageStrip));
            webSourcesPopupContainer = new Lazy<PopupControlContainer>(() => CreateWebSourcePopup(container, imageStrip));

            lbStatus = new DStatusLabelControl { Name = "lbStatus", Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            lbStatus.AllowHtmlString = true;

            // Row 0 holds the message grid and takes all free vertical space, row 1 the status
            // label, and row 2 the typing box.
            tlpLayout.BeginLayout()
                .Add(Paddings.IndentTop(gridControl, 1), 0, 0).FillVertically(100f)
                .Add(Paddings.Indent(lbStatus, AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, 1), 0, 1)
                .Add(typingBox, 0, 2)
                .EndLayout();

            // The loading control sits inside the grid and covers the message area;
            // OnRowCountChanged shows it when there are no rows and hides it otherwise.
            gridControl.Controls.Add(loadingControl);

            var scMain = new DScrollableControl { Name = "scMain", Padding = Padding.Empty };
            scMain.Controls.Add(tlpLayout);

            Controls.Add(scMain);

            // Scaling runs before PreferredSize is read, so the scroll minimum is based on the
            // scaled layout.
            Scaling.AutoScale(this, AutoScaleMode.Font);

            scMain.AutoScrollMinSize = tlpLayout.PreferredSize;

            UpdateVisualStyle();

            SetBindings();

            SetCommandBindings();

            ConfigureEditor();

            // Lets this view replace the tooltip shown for the attach-database button in the
            // typing box.
            this.tooltipController.GetActiveObjectInfo += TooltipControllerOnGetActiveObjectInfo;
        }

        private ChatMessengerViewModel GetViewModel()
        {
            return viewBinder.GetViewModel<ChatMessengerViewModel>();
        }

        /// <summary>
        /// Raising VisualStyleChanged runs the view model's UpdateVisualStyle command through the
        /// binding made in SetBindings; RefreshData then re-renders the message templates through
        /// the items view's delayed refresh.
        /// </summary>
        protected override void OnLookAndFeelChanged()
        {
            VisualStyleChanged?.Invoke(this, EventArgs.Empty);

            messagesItemsView.RefreshData();
        }

        private PopupControlContainer CreateAttachDatabaseControl(
            IIocContainer container, DBarManager dbarManager)
        {
            attachDatabaseControl = new AttachDatabasePanel(container)
            {
                Name = "attachDatabaseControl",
                Dock = DockStyle.Fill
            };

            var attachPopup = new PopupControlContainer
            {
                Name = "pcAttachDatabase",
                Manager = dbarManager,
            };

            // The panel's AttachDatabase event is handled twice: this handler closes the popup,
            // and the binding below forwards the same event arguments to the AttachDatabase
            // command.
            attachDatabaseControl.AttachDatabase += (s, e) => attachPopup.HidePopup();

            attachPopup.Controls.Add(attachDatabaseControl);

            viewBinder
                .OfType<ChatMessengerViewModel>()
                .WithEvent<AttachDatabaseEventArgs>(attachDatabaseControl, "AttachDatabase")
                .EventToCommand(x => x.AttachDatabase);
            
            return attachPopup;
        }

        /// <summary>
        /// The local variable has the same name as the Lazy field; this method only builds the
        /// control and routes its Detach and Refresh events to view-model commands.
        /// </summary>
        private AttachedDatabaseBarItemControl CreateAttachedDatabaseView(BitmapBarManager imageStrip)
        {
            var attachedDatabaseView = new AttachedDatabaseBarItemControl(imageStrip);

            viewBinder
                .OfType<ChatMessengerViewModel>()
                .WithEvent(attachedDatabaseView, "Detach")
                .EventToCommand(x => x.DetachDatabase);

            viewBinder
                .OfType<ChatMessengerViewModel>()
                .WithEvent(attachedDatabaseView, "Refresh")
                .EventToCommand(x => x.RefreshDatabase);

            return attachedDatabaseView;
        }


        /// <summary>
        /// Builds an empty web-sources popup; ShowWebSourcesWindow fills it with the selected
        /// message's sources each time it opens.
        /// </summary>
        private PopupControlContainer CreateWebSourcePopup(
            IIocContainer container, DBarManager dbarManager)
        {
            webSourcesControl = new CopilotViews.WebSearchModelsView(container)
            {
                Name = "webSourcesControl",
                Dock = DockStyle.Fill
            };

            var webSourcesWindow = new PopupControlContainer
            {
                Name = "pcWebSources",
                Manager = dbarManager,
                Controls = { webSourcesControl }
            };

            return webSourcesWindow;
        }

        private void InitializeMessenger()
        {
            gridControl = new DGridControl
            {
                Dock = DockStyle.Fill,
                Margin = Padding.Empty,
                MinimumSize = new Size(0, 300),
                ToolTipController = tooltipController,
                Name = "gridControl",
            };

            messagesItemsView = new MessagesItemsView
            {
                Name = "messagesItemsView",
                BorderStyle = BorderStyles.NoBorder,
                GridControl = gridControl,
            };

            // Allowing content selection lets the user select text inside a message, which feeds
            // the SelectedText binding and the Ctrl+C and menu copy commands.
            messagesItemsView.OptionsSelection.AllowContentSelection = DefaultBoolean.True;

            messagesItemsView.AddMenu += OnAddMenu;

            gridControl.MainView = messagesItemsView;

            // Each column's FieldName names a property read from the row objects, which exposes
            // that value to the items view; the AddRange order differs from the declaration order.
            var colMessage = new GridColumn { FieldName = "Text", Name = "colMessage" };
            var colIsLoading = new GridColumn { FieldName = "IsLoading", Name = "colIsLoading" };
            var colStatusImage = new GridColumn { FieldName = "StatusImage", Name = "colStatusImage" };
            var colStatusVisible = new GridColumn { FieldName = "StatusVisible", Name = "colStatusVisible" };
            var colStatusText = new GridColumn { FieldName = "StatusText", Name = "colStatusText" };
            var colGoodResponseImage = new GridColumn { FieldName = "GoodResponseImage", Name = "colGoodResponseImage" };
            var colGoodResponseVisible = new GridColumn { FieldName = "GoodResponseVisible", Name = "colGoodResponseVisible" };
            var colBadResponseImage = new GridColumn { FieldName = "BadResponseImage", Name = "colBadResponseImage" };
            var colBadResponseVisible = new GridColumn { FieldName = "BadResponseVisible", Name = "colBadResponseVisible" };
            var colWebSources = new GridColumn { FieldName = "WebSources", Name = "colWebSources" };
            var colWebSourcesVisible = new GridColumn { FieldName = "WebSourcesVisible", Name = "colWebSourcesVisible" };
            messagesItemsView.Columns.AddRange(new GridColumn[] {
            colMessage,
            colIsLoading,
            colStatusImage,
            colStatusVisible,
            colStatusText,
            colGoodResponseImage,
            colBadResponseImage,
            colGoodResponseVisible,
            colBadResponseVisible,
            colWebSources,
            colWebSourcesVisible});

            // Despite its name, this is the panel shown over the grid while it has no rows.
            loadingControl = new UI.ChatRichTextControl
            {
                Name = "gridEmptyView",
                Dock = DockStyle.Fill,

            };
        }

        private void InitializeMessageBox()
        {
            edMessage = new NewLineSupportTextEdit
            {
                Name = "edMessage",
                TabIndex = 0
            };

            typingBox = new HtmlContentControl
            {
                AutoScroll = false,
                Dock = DockStyle.Fill,
                Name = "typingBox",
                Margin = Padding.Empty,
                TabIndex = 4,
                ToolTipController = tooltipController
            };

            viewModelBindingSource = new BindingSource(Components) { DataSource = typeof(ChatMessengerViewModel) };

            // OnPropertyChanged pushes every edit into MessageText at once, not only when the
            // editor is validated.
            edMessage.DataBindings.Add(new Binding("EditValue", viewModelBindingSource, "MessageText", false, DataSourceUpdateMode.OnPropertyChanged));

            typingBox.Controls.Add(edMessage);
        }

        private void InitializeContextMenu(BitmapBarManager imageStrip)
        {
            contextMenu = new DPopupMenu(imageStrip);

            copyMesageBarButton = new BarButtonItem(imageStrip, ShellSR.CopyCmdText, ServiceManager.Images.GetImageIndex(6));

            contextMenu.AddItem(copyMesageBarButton);
        }

        private void UpdateVisualStyle()
        {
            MessageStyles.TypingStyle.Apply(typingBox);

            messagesItemsView.HtmlImages = Images.SvgImages;
        }

        /// <summary>
        /// Property bindings: grid data comes from Messages, the focused row is kept in step with
        /// SelectedMessage (which ShowWebSourcesWindow reads), and the selected text goes to
        /// MessageSelectedText.
        /// </summary>
        private void SetBindings()
        {
            viewBinder.OfType<ChatMessengerViewModel>()
                .WithEvent(this, "VisualStyleChanged")
                .EventToCommand(vm => vm.UpdateVisualStyle);

            viewBinder.OfType<ChatMessengerViewModel>()
                .SetBinding(gridControl, gc => gc.Data, vm => vm.Messages);

            viewBinder.OfType<ChatMessengerViewModel>()
                .SetBinding(messagesItemsView, mv => mv.FocusedRowObject, vm => vm.SelectedMessage);

            viewBinder.OfType<ChatMessengerViewModel>()
                .SetBinding(messagesItemsView, mv => mv.SelectedText, vm => vm.MessageSelectedText);

            viewBinder.OfType<ChatMessengerViewModel>()
            .WithEvent<ColumnViewHyperlinkClickEventArgs>(messagesItemsView, "HyperlinkClick")
            .EventToCommand(vm => vm.HyperlinkClick);
        }

        /// <summary>
        /// Binds commands and triggers. Buttons inside message templates are matched by element id,
        /// both Ctrl+C and Ctrl+Insert copy the selected text, and view-model properties call the
        /// local callbacks below whenever they change.
        /// </summary>
        private void SetCommandBindings()
        {
            viewBinder
                .OfType<ChatMessengerViewModel>()
                .BindCommandToElement(messagesItemsView, "btnCopy", x => x.CopyMessage);

            viewBinder
                 .OfType<ChatMessengerViewModel>()
                 .BindCommandToElement(messagesItemsView, "btnBadResponse", x => x.MessageBadResponse);

            viewBinder
                .OfType<ChatMessengerViewModel>()
                .BindCommandToElement(messagesItemsView, "btnGoodResponse", x => x.MessageGoodResponse);

            viewBinder
                .OfType<ChatMessengerViewModel>()
                .KeyToCommand(messagesItemsView, Keys.Control | Keys.C, x => x.CopySelectedText);

            viewBinder
                .OfType<ChatMessengerViewModel>()
                .KeyToCommand(messagesItemsView, Keys.Control | Keys.Insert, x => x.CopySelectedText);

            viewBinder
                .OfType<ChatMessengerViewModel>()
                .BindCommand(copyMesageBarButton, x => x.CopySelectedText);

            viewBinder
                .OfType<ChatMessengerViewModel>()
                .SetTrigger(vm => vm.IsWaiting, EnableDisableControls);

            viewBinder
                .OfType<ChatMessengerViewModel>()
                .SetTrigger(vm => vm.IsLoading, ShowWaitPanel);

            viewBinder
                .OfType<ChatMessengerViewModel>()
                .SetTrigger(vm => vm.Status, UpdateStatus);

            viewBinder
               .OfType<ChatMessengerViewModel>()
               .SetTrigger(vm => vm.SendCodeInEditorDisabled, RolloutButton);

            viewBinder
                .OfType<ChatMessengerViewModel>()
                .SetTrigger(vm => vm.FocusMessageEdit, _ => FocusMessageEdit());

            // Sets the Disabled state of every "send-to-editor" element in the message templates
            // from SendCodeInEditorDisabled; the RolloutButton trigger on the same property then
            // forces a relayout.
            viewBinder
                .RegisterHtmlById(messagesItemsView, viewBinder.OfType<ChatMessengerViewModel>().ViewModel, "send-to-editor", e => e.Disabled, vm => vm.SendCodeInEditorDisabled);

            loadingControl.Bind(viewBinder.OfType<ChatMessengerViewModel>());

            typingBox.DataContext = viewBinder.OfType<ChatMessengerViewModel>().ViewModel;

            viewBinder.OfType<ChatMessengerViewModel>()
                .BindCommandToElement(typingBox, "btnStop", x => x.Stop);

            viewBinder.OfType<ChatMessengerViewModel>()
                .BindCommandToElement(typingBox, "btnSend", x => x.SendMessageAsync);

            viewBinder.OfType<ChatMessengerViewModel>()
                .BindCommandToElement(typingBox, "btnWebSearch", x => x.WebSearchClick());

            // Ctrl+Enter in the editor sends the message; the KeyDown handler further down
            // suppresses that key press so the editor does not also insert a new line.
            viewBinder
               .OfType<ChatMessengerViewModel>()
               .WithKey(edMessage, Keys.Control | Keys.Enter, null)
               .KeyToCommand(x => x.SendMessageAsync);

            // Supplies the view model object to viewModelBindingSource, which makes the
            // MessageText binding on edMessage live.
            viewBinder.OfType<ChatMessengerViewModel>()
                .SetObjectDataSourceBinding(viewModelBindingSource, x => x.UpdateMessageText);

            // The box reads the message again when the view model changes it (cleared once sent, or for a new chat).
            viewBinder.OfType<ChatMessengerViewModel>()
                .SetTrigger(vm => vm.MessageText, text =>
                {
                    // A null MessageText counts as empty. While the user types, MessageText
                    // already equals the box text, so nothing resets; after a send sets it to "",
                    // the box still holds "hi" and differs, so the bindings are re-read.
                    if (edMessage.Text != (text ?? string.Empty))
                        viewModelBindingSource.ResetBindings(false);
                });

            // Picks the HTML for each row by its view-model type. An AI row uses the loading
            // template while IsLoading is true, but always uses the AI text CSS. Empty content
            // becomes an empty string, and rows of any other type keep the default template.
            messagesItemsView.QueryItemTemplate += (s, e) =>
            {
                if (e.Row is AiMessageViewModel aiViewModelRow)
                {
                    var content = aiViewModelRow.IsLoading
                        ? MessageStyles.LoadingStyle.SetContent(aiViewModelRow.Content)
                        : MessageStyles.AiTextStyle.SetContent(aiViewModelRow.Content);

                    e.Template.Set(content, MessageStyles.AiTextStyle.Css);
                }
                else if (e.Row is UserMessageViewModel userViewModelRow)
                {
                    e.Template.Set(MessageStyles.UserQuestionStyle.SetContent(userViewModelRow.Content), MessageStyles.UserQuestionStyle.Css);
                }
                else if (e.Row is MetadataMessageViewModel)
                {
                    MessageStyles.MetadataWarningStyle.Apply(e.Template);
                }
            };

            // The web-sources check uses FindParentElement because a click can land on a child of
            // that button. The code-block buttons are matched by exact element id, and their block
            // id is read from the clicked element.
            messagesItemsView.ElementMouseClick += (s, e) =>
            {
                var element = FindParentElement(e.Element, "btnWebSources");
                if (element != null)
                {
                    // The element bounds are in grid coordinates, so they are converted to screen
                    // coordinates before the popup is placed.
                    var point = gridControl.PointToScreen(element.AbsoluteBounds.Location);
                    ShowWebSourcesWindow(point);
                    return;
                }

                switch (e.ElementId)
                {
                    case "btnCopyCode":
                        GetViewModel().CopyToClipboard(CodeBlockHelper.GetBlockId(e.Element), true);
                        break;
                    case "btnOpenCodeInEditor":
                        GetViewModel().OpenInNewDocument(CodeBlockHelper.GetBlockId(e.Element));
                        break;
                    case "btnSendCodeToEditor":
                        GetViewModel().InsertIntoEditor(CodeBlockHelper.GetBlockId(e.Element));
                        break;
                }
            };

            messagesItemsView.RowCountChanged += OnRowCountChanged;

            // Answers the template's IsActive field with the editor's focus state; the LostFocus
            // handler below refreshes the box so the template picks up the change.
            typingBox.CustomFieldValue += (s, e) =>
            {
                if (e.PropertyName == "IsActive")
                {
                    e.Value = edMessage.ContainsFocus;
                }
            };

            typingBox.ElementMouseClick += (s, e) =>
            {
                var element = FindParentElement(e.Element, "btnAttachDatabase");
                if (element != null)
                {
                    var point = typingBox.PointToScreen(element.AbsoluteBounds.Location);
                    ShowAttachPopup(point);
                }
            };

            edMessage.KeyDown += (s, e) =>
            {
                // Only Ctrl+Enter is suppressed; plain Enter still reaches the memo editor and
                // inserts a new line.
                e.SuppressKeyPress = e.KeyData == (Keys.Control | Keys.Enter);
            };

            edMessage.LostFocus += (sender, e) =>
            {
                typingBox.Refresh();
            };
        }

        /// <summary>
        /// Turns on auto-height for the editor, so its height follows the text, and resizes the
        /// typing box whenever that height changes.
        /// </summary>
        private void ConfigureEditor()
        {
            var editor = edMessage;

            ((IAutoHeightControlEx)editor).AutoHeightEnabled = true;
            ((IAutoHeightControl)editor).HeightChanged += OnMessageEditHeightChanged;
        }

        /// <summary>
        /// Does not scroll directly: when rows exist it asks the items view for a refresh, and the
        /// view's timer tick then redraws and scrolls to the end.
        /// </summary>
        private void ScrollToEnd()
        {
            if (messagesItemsView.RowCount > 0)
            {
                messagesItemsView.RefreshData();
            }
        }

        /// <summary>
        /// Called with IsWaiting; expects both button elements to exist in the typing box HTML.
        /// Once waiting ends, the list is refreshed and scrolled to the end.
        /// </summary>
        private void EnableDisableControls(bool disable)
        {
            typingBox.FindElementById("btnAttachDatabase").Disabled = disable;
            typingBox.FindElementById("btnWebSearch").Disabled = disable;

            if (!disable)
            {
                ScrollToEnd();
            }
        }

        /// <summary>
        /// A null status hides the label; any other value shows it with that status.
        /// </summary>
        private void UpdateStatus(Status status)
        {
            lbStatus.Visible = status is not null;
            lbStatus.Status = status;
        }

        /// <summary>
        /// While loading, the typing box is hidden and an overlay covers the view; when loading
        /// ends, the overlay is disposed and the list scrolls to the end.
        /// </summary>
        private void ShowWaitPanel(bool show)
        {
            typingBox.Visible = !show;

            if (show)
            {
                loadingOverlay = LoadingOverlay.ShowLoadingOverlay(this);
            }
            else
            {
                loadingOverlay?.Dispose();

                ScrollToEnd();
            }
        }

        /// <summary>
        /// The flag is not used; any change to SendCodeInEditorDisabled only forces the items view
        /// to re-measure and repaint.
        /// </summary>
        private void RolloutButton(bool show)
        {
            messagesItemsView.UpdateView();
        }

        private void FocusMessageEdit()
        {
            edMessage.Focus();
            // Puts the caret after the last character, so typing continues the existing text.
            edMessage.SelectionStart = edMessage.Text.Length;
        }

        /// <summary>
        /// With a database attached, the attached-database view is shown 8 px above the point.
        /// Otherwise the Lazy is read first (which assigns attachDatabaseControl), the panel is
        /// filled and sized, and the popup is raised so its bottom sits 8 px above the button: an
        /// element top at Y 700 with a 300 px popup gives Y 392.
        /// </summary>
        private void ShowAttachPopup(Point location)
        {
            var viewModel = GetViewModel();
            if (viewModel.IsDatabaseAttached)
            {
                location.Y -= 8;

                attachedDatabaseView.Value.ShowPopup(location);
            }
            else
            {
                var popup = attachPopupContainer.Value;

                attachDatabaseControl.FillData();

                popup.Size = attachDatabaseControl.Size;
                location.Y -= popup.Height + 8;

                popup.ShowPopup(location);
            }
        }

        private void ShowWebSourcesWindow(Point location)
        {
            var webSourcesWindow = webSourcesPopupContainer.Value;

            // With no selected message the null-conditional passes null to Populate. The popup is
            // then placed the same way as the attach popup, its bottom 8 px above the clicked
            // element.
            webSourcesControl.Populate(GetViewModel().SelectedMessage?.WebSources);

            webSourcesWindow.Size = webSourcesControl.Size;
            location.Y -= webSourcesWindow.Height + 8;

            webSourcesWindow.ShowPopup(location);
        }

        /// <summary>
        /// The typing box is resized only when its content size is positive and differs from its
        /// current height; after that the editor decides whether it needs a vertical scrollbar.
        /// </summary>
        private void OnMessageEditHeightChanged(object sender, EventArgs e)
        {
            var size = typingBox.GetContentSize();
            if (size.Height > 0 && size.Height != typingBox.Height)
            {
                typingBox.Height = size.Height;
            }

            edMessage.UpdateHeight();
        }

        private void OnAddMenu(object sender, MouseEventArgs e)
        {
            // Opens at the current cursor position rather than at the coordinates in the event
            // arguments.
            contextMenu.ShowPopup(Control.MousePosition);
        }

        /// <summary>
        /// An empty list shows the placeholder on top of the grid; otherwise the placeholder is
        /// hidden and the last row is brought into view.
        /// </summary>
        private void OnRowCountChanged(object s, EventArgs e)
        {
            if (messagesItemsView.RowCount == 0)
            {
                loadingControl.Visible = true;
                loadingControl.BringToFront();
            }
            else
            {
                loadingControl.Visible = false;
                messagesItemsView.MoveLastVisible();
            }
        }

        /// <summary>
        /// Only a hover over the typing box's attach-database button, or a direct child of it, is
        /// replaced by the view model's tooltip; the hovered object is copied over so the
        /// controller keeps tracking the same target.
        /// </summary>
        private void TooltipControllerOnGetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl == typingBox)
            {
                var element = e.SelectedObject as DxHtmlElement;
                if (element is not null && FindParentElement(element, "btnAttachDatabase") is not null)
                {
                    var info = GetViewModel().AttachDatabaseTooltip;
                    if (info is not null && e.Info is not null)
                    {
                        info.Object = e.Info.Object;
                        e.Info = info;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the element and its direct parent only, not deeper ancestors; the element must
        /// not be null because its Id is read first.
        /// </summary>
        private static DxHtmlElement FindParentElement(DxHtmlElement element, string elementId)
        {
            return element switch
            {
                var _ when element.Id == elementId => element,
                var _ when element.ParentElement?.Id == elementId => element.ParentElement,
                _ => null,
            };
        }

        /// <summary>
        /// Raised from OnLookAndFeelChanged and bound in SetBindings to the view model's
        /// UpdateVisualStyle command.
        /// </summary>
        public event EventHandler VisualStyleChanged;

        private class MessagesItemsView : ItemsView
        {
            /// <summary>
            /// True only while the focused row is changing, so clicking a message does not scroll
            /// the list to that row.
            /// </summary>
            private bool IsNotAnimated;

            /// <summary>
            /// The source row count seen on the last change, used to detect when the list shrinks.
            /// </summary>
            private int rowCount;
            /// <summary>
            /// Merges refresh requests: every request made within one 200 ms interval is served by
            /// a single tick.
            /// </summary>
            private readonly System.Windows.Forms.Timer updateTimer = new System.Windows.Forms.Timer { Interval = 200 };

            public MessagesItemsView()
            {
                SetMouseUp();

                updateTimer.Tick += UpdateActivateTreeLevelControl;
            }

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);

                if (disposing)
                {
                    updateTimer.Dispose();
                }
            }

            /// <summary>
            /// Marks the layout dirty and drops cached item measurements, so every item's size is
            /// recomputed on the next paint.
            /// </summary>
            public void UpdateView()
            {
                ViewInfo.SetDirty();
                ViewInfo.ItemsMeasureInfo.Clear();

                Invalidate();
            }

            /// <summary>
            /// Every RefreshData call on this view, including the outer ScrollToEnd and
            /// OnLookAndFeelChanged, is deferred to the timer; an immediate refresh happens only
            /// through base.RefreshData inside this class.
            /// </summary>
            public override void RefreshData()
            {
                DelayUpdate();
            }

            protected override void DoChangeFocusedRow(int oldFocusedRow, int newFocusedRow, bool hotTrackedChanged)
            {
                IsNotAnimated = true;
                try
                {
                    base.DoChangeFocusedRow(oldFocusedRow, newFocusedRow, hotTrackedChanged);
                }
                finally
                {
                    IsNotAnimated = false;
                }
            }

            protected override void MakeRowVisibleCore(int rowHandle, bool bringToTop)
            {
                if (!IsNotAnimated)
                {
                    base.MakeRowVisibleCore(rowHandle, bringToTop);
                }
            }

            /// <summary>
            /// When the source shrinks, for example from 10 rows to 0, the view refreshes at once
            /// and scrolls, without waiting for the timer. The count is stored before base
            /// handling, so the next change compares against it.
            /// </summary>
            protected override void OnDataController_VisibleRowCountChanged(object sender, EventArgs e)
            {
                var count = (BaseGridController)sender;
                if (rowCount > count.ListSourceRowCount)
                {
                    base.RefreshData();
                    ScrollToEnd();
                }

                rowCount = count.ListSourceRowCount;

                base.OnDataController_VisibleRowCountChanged(sender, e);
            }

            private void SetMouseUp()
            {
                // Right mouse button release raises AddMenu, which the outer view answers with the
                // copy context menu.
                MouseUp += (sender, e) =>
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        AddMenu?.Invoke(this, e);
                    }
                };
            }

            /// <summary>
            /// The timer starts only if it is not already running: calls at 0, 50 and 120 ms
            /// produce one tick at about 200 ms.
            /// </summary>
            private void DelayUpdate()
            {
                if (!updateTimer.Enabled)
                    updateTimer.Start();
            }

            /// <summary>
            /// Stopping first makes each start fire only once. When rows exist, only the last row
            /// is redrawn; otherwise a full refresh runs, and then the view scrolls to the end.
            /// </summary>
            private void UpdateActivateTreeLevelControl(object sender, EventArgs e)
            {
                updateTimer.Stop();

                if (RowCount > 0)
                    RefreshRow(RowCount - 1);
                else
                    base.RefreshData();

                ScrollToEnd();
            }

            public event EventHandler<MouseEventArgs> AddMenu;
        }

        /// <summary>
        /// A borderless, scrollbar-free memo editor, one font step larger, with a prompt text shown
        /// while it is empty.
        /// </summary>
        private class NewLineSupportTextEdit : MemoEdit
        {
            public NewLineSupportTextEdit()
            {
                Properties.Appearance.FontSizeDelta = 1;
                Properties.NullValuePrompt = CopilotSR.ChatMessengerViewMessageEditNullText;
                Properties.BorderStyle = BorderStyles.NoBorder;
                Properties.UseAdvancedMode = DefaultBoolean.False;
                Properties.ScrollBars = ScrollBars.None;
            }

            /// <summary>
            /// Measures the height the text needs at the text-area width (less the scrollbar width
            /// if one is shown) and adds the border to get full bounds. The scrollbar change is
            /// posted with BeginInvoke: a needed height of 120 px in an 80 px control turns on the
            /// vertical scrollbar, and 60 px turns it off.
            /// </summary>
            public void UpdateHeight()
            {
                var viewInfo = ViewInfo as MemoEditViewInfo;

                using var graphics = new GraphicsCache(CreateGraphics());
                var scrollBarWidth = Properties.ScrollBars == ScrollBars.Vertical ? scrollHelper.VScroll.Width : 0;
                var controlHeight = ((IHeightAdaptable)viewInfo).CalcHeight(graphics,
                                    viewInfo.MaskBoxRect.Width - scrollBarWidth);
                var info = new ObjectInfoArgs
                {
                    Bounds = new Rectangle(0, 0, viewInfo.ClientRect.Width, controlHeight),
                };
                var newBounds = viewInfo.BorderPainter.CalcBoundsByClientRectangle(info);

                BeginInvoke(new MethodInvoker(() =>
                {
                    Properties.ScrollBars = newBounds.Height > Height ? ScrollBars.Vertical : ScrollBars.None;
                }));
            }
        }

        /// <summary>
        /// Static, shared style instances, so each HTML template is loaded once per style and
        /// reused by every row and every view.
        /// </summary>
        internal sealed class MessageStyles
        {
            internal static readonly MessageStyle AiTextStyle = new MessageStyle();
            internal static readonly UserMessageStyle UserQuestionStyle = new UserMessageStyle();
            internal static readonly MessageLoadingStyle LoadingStyle = new MessageLoadingStyle();

            internal static readonly Devart.SytaTor.Copilot.Resources.Style TypingStyle = new TypingBoxStyle();
            internal static readonly Devart.SytaTor.Copilot.Resources.Style CodeStyle = new CodeBlockStyle();
            internal static readonly Devart.SytaTor.Copilot.Resources.Style MetadataWarningStyle = new MetadataMessageStyle();
            internal static readonly Devart.SytaTor.Copilot.Resources.Style BaseStyle = new MessageBaseStyle();

            internal class MessageBaseStyle : Devart.SytaTor.Copilot.Resources.Style
            {
                protected override bool UseCache => true;
            }

            internal sealed class CodeBlockStyle : Devart.SytaTor.Copilot.Resources.Style
            {
                protected override bool UseCache => true;
            }

            internal sealed class UserMessageStyle : MessageStyle
            {
            }

            internal sealed class MetadataMessageStyle : Devart.SytaTor.Copilot.Resources.Style
            {

                /// <summary>
                /// Metadata rows reuse only the base message style; the typing box style adds only
                /// the shared button style.
                /// </summary>
                protected override Devart.SytaTor.Copilot.Resources.Style[] IncludedStyles => new[] { BaseStyle };
            }

            internal sealed class TypingBoxStyle : Devart.SytaTor.Copilot.Resources.Style
            {

                protected override Devart.SytaTor.Copilot.Resources.Style[] IncludedStyles => new[] { Resources.Styles.Button };
            }

            internal class MessageStyle : Devart.SytaTor.Copilot.Resources.Style
            {
                /// <summary>
                /// Built from the first non-empty content and kept afterwards, so the HTML resource
                /// is read only once for this style instance.
                /// </summary>
                private TextValueTemplate textValueTemplate;

                protected override Devart.SytaTor.Copilot.Resources.Style[] IncludedStyles => new[] {
                    BaseStyle,
                    Resources.Styles.Button,
                    Resources.Styles.CodeBlock
                };

                /// <summary>
                /// Empty or null content returns an empty string without touching the template;
                /// other content is wrapped in the cached prefix and suffix.
                /// </summary>
                public string SetContent(string content)
                {
                    if (!string.IsNullOrEmpty(content))
                    {
                        if (this.textValueTemplate == null)
                        {
                            this.textValueTemplate = new TextValueTemplate(content, () => ReadResource(HtmlName, "Html"));
                        }

                        return this.textValueTemplate.ApplyTemplate(content);
                    }
                    else
                        return string.Empty;
                }
            }

            /// <summary>
            /// Used for AI rows while they are loading; it includes the base and code-block styles
            /// but not the button style.
            /// </summary>
            internal class MessageLoadingStyle : Devart.SytaTor.Copilot.Resources.Style
            {
                private TextValueTemplate textValueTemplate;

                protected override Devart.SytaTor.Copilot.Resources.Style[] IncludedStyles => new[] {
                    BaseStyle,
                    Resources.Styles.CodeBlock
                };

                public string SetContent(string content)
                {
                    if (!string.IsNullOrEmpty(content))
                    {
                        if (this.textValueTemplate == null)
                        {
                            this.textValueTemplate = new TextValueTemplate(content, () => ReadResource(HtmlName, "Html"));
                        }

                        return this.textValueTemplate.ApplyTemplate(content);
                    }
                    else
                        return string.Empty;
                }
            }

            /// <summary>
            /// Splits an HTML template around the "#{Text}#" placeholder and later places text
            /// between the two halves; the constructor uses the content argument only to check that
            /// it is not null or empty.
            /// </summary>
            internal sealed class TextValueTemplate
            {
                private readonly string prefix;
                private readonly string suffix;

                public TextValueTemplate(string content, Func<string> getHtmlTemplate)
                {
                    Devart.ComponentModel.Argument.VerifyNotNullOrEmpty(content, "content");
                    var htmlTemplate = getHtmlTemplate();
                    var pos = htmlTemplate.IndexOf("#{Text}#");
                    // If the placeholder is missing, prefix and suffix stay null, and
                    // ApplyTemplate then returns an empty string for every input.
                    if (pos >= 0)
                    {
                        this.prefix = htmlTemplate.Substring(0, pos);
                        // For "<div>#{Text}#</div>" the position is 5, so prefix is "<div>" and
                        // the suffix starts at 5 + 8 = 13, giving "</div>".
                        this.suffix = htmlTemplate.Substring(pos + "#{Text}#".Length);
                    }
                }

                public string ApplyTemplate(string text)
                {
                    // Text is inserted as is, with no escaping. An empty prefix, which happens
                    // when the placeholder opens the template, also makes the result an empty
                    // string.
                    if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(this.prefix))
                    {
                        // The capacity is set to the exact final length, so the builder never
                        // grows while appending.
                        StringBuilder sb = new StringBuilder(this.prefix.Length + text.Length + this.suffix.Length);
                        sb.Append(this.prefix);
                        sb.Append(text);
                        sb.Append(this.suffix);
                        return sb.ToString();
                    }

                    return string.Empty;
                }
            }
        }
    }
}
