using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;


namespace Devart.SytaTor.FindInvalidObjects.View
{
    public partial class FindInvalidObjectsView : Devart.Shell.Controls.ScalableControl, FindInvalidObjectsViews.IFindInvalidObjectsView, System.ComponentModel.ISynchronizeInvoke
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel mainPanel;
        private Devart.Shell.UI.XtraBars.BitmapBarManager standaloneBarDockControl1_Manager;
        private Devart.Windows.Forms.XtraBars.DBar bar4_1;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl;
        private Devart.Windows.Forms.XtraBars.DBarLargeButtonItem btnAnalize;
        private Devart.Windows.Forms.XtraBars.DBarLargeButtonItem btnScriptAsAlter;
        private Devart.Windows.Forms.XtraBars.DBarLargeButtonItem btnScriptAsDrop;
        private Devart.Windows.Forms.XtraBars.DBarLargeButtonItem btnSaveCommandLine;
        private PictureBox pbLogo;
        private Devart.Windows.Forms.XtraBars.DPopupMenu popupMenu;
        private Devart.Windows.Forms.XtraBars.DPopupMenu popupMenu2;
        private Devart.Shell.Controls.BorderControl pnToolBarBorder;
        private DevExpress.XtraEditors.SplitContainerControl splitContainer;
        private FindInvalidObjectsViews.InvalidObjectParametersView parametersView;
        private FindInvalidObjectsViews.InvalidObjectSqlViewer sqlViewer;
        private DevExpress.XtraEditors.PanelControl pnResults;
        private DevExpress.XtraEditors.LabelControl lbInformation;
        private readonly int _sqlBoxMinHeight;
        private int _lastSplitterPosition;
        private readonly Devart.Shell.IIocContainer _container;
        private readonly UI.DockContent.FindInvalidObjectDockContentViewModelPresenter _presenter;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private InvalidObjectResultView resultView;
        private SytaTor.Controls.ProgressControl _waitView;

        public FindInvalidObjectsView(Devart.Shell.IIocContainer container, ICommandHandlerRegistrator commandHandler)
        {
            _container = container;

            var presenter = new UI.DockContent.FindInvalidObjectDockContentViewModelPresenter(container);
            presenter.View = this;
            _presenter = presenter;

            parametersView = new FindInvalidObjectsViews.InvalidObjectParametersView(_presenter.Parameters);

            InitializeComponent();
            InitializeLocalization();
            InitializeCommands();

            popupMenu.AccessibleName = btnScriptAsAlter.Caption;
            popupMenu2.AccessibleName = btnScriptAsDrop.Caption;

            _sqlBoxMinHeight = splitContainer.Panel2.MinSize;

            if (Devart.Shell.ServiceManager.IsUnloading)
                return;

            lbInformation.Text = FindInvalidObjectsSR.FeatureManual;
            if (Devart.Shell.ServiceManager.Shell != null)
            {
                if (Devart.Shell.ServiceManager.Shell.IdeType == Devart.Shell.IdeType.VisualStudio ||
                    Devart.Shell.ServiceManager.Shell.IdeType == Devart.Shell.IdeType.VisualStudioF1Help)
                {
                    pbLogo.BackgroundImage = Devart.Windows.Forms.Drawing.XamlImage.Load(Resource.Devart, 96, 96);
                    lbInformation.Appearance.ImageList = Devart.Shell.ServiceManager.Images.ImageList;
                    lbInformation.Appearance.ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(22);
                    lbInformation.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
                }
            }

            lbInformation.Text = FindInvalidObjectsSR.FindInvalidObjectsViewInformationText;

            sqlViewer.SetViewModel(_presenter.ResultToolbarViewModel);
            InitializeCommands(commandHandler);
        }

        public bool CanAnalyze
        {
            get => btnAnalize.Enabled;
            set => btnAnalize.Enabled = value;
        }

        public bool CanGenerateScript
        {
            get => btnScriptAsAlter.Enabled;
            set => btnScriptAsAlter.Enabled = btnScriptAsDrop.Enabled = value;
        }

        public void OnReady(string infoMessage)
        {
            resultView.OnReady(_container, _presenter.ResultViewModel);

            if (!string.IsNullOrEmpty(infoMessage))
            {
                lbInformation.Visible = true;
                lbInformation.Text = infoMessage;
                splitContainer.Visible = false;
                parametersView.Focus();
            }
            else
            {
                lbInformation.Visible = false;
                splitContainer.Visible = true;
                resultView.Focus();
            }
        }

        public void ShowProgress(SytaTor.Controls.ProgressControl view)
        {
            if (Controls.Contains(view))
            {
                view.Visible = true;
            }
            else
            {
                _waitView = view;
                SuspendLayout();
                splitContainer.Visible = false;
                lbInformation.Visible = false;
                Controls.Add(_waitView);
                _waitView.BringToFront();
                ResumeLayout();
            }

            mainPanel.Enabled = false;
            pnResults.Enabled = true;
        }

        public void HideProgress()
        {
            if (_waitView != null)
            {
                SuspendLayout();
                Controls.Remove(_waitView);
                ResumeLayout();
                _waitView = null;
            }

            mainPanel.Enabled = true;
        }

        /// <summary>
        /// Lets go of the results the grid holds (the window closed); the window can show again and search anew. Safe to
        /// call twice.
        /// </summary>
        public void ReleaseResources()
        {
            resultView.OnLeave();
        }

        internal void OnResultsViewActivated()
        {
            resultView.OnLeave();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (lbInformation != null)
            {
                lbInformation.Top = Math.Max(0, (pnResults.Height - lbInformation.Height) / 2);
                lbInformation.Width = pnResults.Width;
            }
        }

        protected override void OnFirstLoad()
        {
            base.OnFirstLoad();
            OnSizeChanged(EventArgs.Empty);

            if (pbLogo.BackgroundImage != null)
            {
                pbLogo.Height = Math.Max(standaloneBarDockControl.Height, pbLogo.Height);
                pbLogo.Width = pbLogo.BackgroundImage.Width;
                pbLogo.Visible = true;
            }
        }

        protected override void OnVisualStyleChanged(Devart.Shell.IVisualStyleService styleService)
        {
            base.OnVisualStyleChanged(styleService);

            btnAnalize.LargeGlyph = Devart.Shell.ServiceManager.Images.GetImage(4303, 24, 24);
            btnScriptAsAlter.LargeGlyph = Devart.Shell.ServiceManager.Images.GetImage(4301, 24, 24);
            btnScriptAsDrop.LargeGlyph = Devart.Shell.ServiceManager.Images.GetImage(4302, 24, 24);
            btnSaveCommandLine.LargeGlyph = Devart.Shell.ServiceManager.Images.GetImage(1, 24, 24);

            splitContainer.BackColor = mainPanel.BackColor = styleService.GetColor(Devart.Shell.SkinColors.ToolWindowBackgroundColor);
            splitContainer.ForeColor = mainPanel.ForeColor = styleService.GetColor(Devart.Shell.SkinColors.ToolWindowTextColor);
            pnResults.BackColor = styleService.GetColor(Devart.Shell.SkinColors.InfoBackgroundColor);
            pnResults.ForeColor = styleService.GetColor(Devart.Shell.SkinColors.InfoTextColor);
        }


        private void InitializeCommands()
        {
            var command = Devart.Shell.ServiceManager.Commands.FindCommand("FindInvalidObjectsAnalyze", "FindInvalidObjects");
            btnAnalize.Caption = command.Text;
            btnAnalize.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            btnAnalize.Hint = command.ToolTip;

            command = Devart.Shell.ServiceManager.Commands.FindCommand("FindInvalidObjectsScriptAsAlter", "FindInvalidObjects");
            btnScriptAsAlter.Caption = command.Text;
            btnScriptAsAlter.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            btnScriptAsAlter.Hint = command.ToolTip;

            command = Devart.Shell.ServiceManager.Commands.FindCommand("FindInvalidObjectsScriptAsDrop", "FindInvalidObjects");
            btnScriptAsDrop.Caption = command.Text;
            btnScriptAsDrop.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            btnScriptAsDrop.Hint = command.ToolTip;

            command = Devart.Shell.ServiceManager.Commands.FindCommand("FindInvalidObjectsSaveCommandLine", "FindInvalidObjects");
            btnSaveCommandLine.Caption = command.Text;
            btnSaveCommandLine.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            btnSaveCommandLine.Hint = command.ToolTip;

            // object script context menu
            popupMenu = new Windows.Forms.XtraBars.DPopupMenu(standaloneBarDockControl1_Manager);
            var childItem = new Windows.Forms.XtraBars.DBarButtonItem
            {
                Caption = CommonServicesSR.ScriptChangesToQueryCmdText,
                Hint = CommonServicesSR.ScriptChangesToQueryCmdTooltip,
                ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(1116),
            };
            childItem.ItemClick += B_copyToNewQueryWindow_ItemClick;
            popupMenu.AddItem(childItem);
            childItem = new Windows.Forms.XtraBars.DBarButtonItem
            {
                Caption = CommonServicesSR.ScriptChangesToClipboardCmdText,
                Hint = CommonServicesSR.ScriptChangesToClipboardCmdTooltip,
                ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(1115),
            };
            childItem.ItemClick += B_copyToClipboard_ItemClick;
            popupMenu.AddItem(childItem);
            btnScriptAsAlter.DropDownControl = popupMenu;

            popupMenu2 = new Windows.Forms.XtraBars.DPopupMenu(standaloneBarDockControl1_Manager);
            childItem = new Windows.Forms.XtraBars.DBarButtonItem
            {
                Caption = CommonServicesSR.ScriptChangesToQueryCmdText,
                Hint = CommonServicesSR.ScriptChangesToQueryCmdTooltip,
                ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(1116),
            };
            childItem.ItemClick += B_copyDropToNewQueryWindow_ItemClick;
            popupMenu2.AddItem(childItem);
            childItem = new Windows.Forms.XtraBars.DBarButtonItem
            {
                Caption = CommonServicesSR.ScriptChangesToClipboardCmdText,
                Hint = CommonServicesSR.ScriptChangesToClipboardCmdTooltip,
                ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(1115),
            };
            childItem.ItemClick += B_copyDropToClipboard_ItemClick;
            popupMenu2.AddItem(childItem);
            btnScriptAsDrop.DropDownControl = popupMenu2;
        }

        private void InitializeCommands(ICommandHandlerRegistrator commandHandler)
        {
            commandHandler.RegisterCommandHandlers("FindInvalidObjectsAnalyze", "FindInvalidObjects",
                (ICommand a, ref CommandStatus c, object d) => { btnAnalize.PerformClick(); c = CommandStatus.Executed; },
                (ICommand a, ref CommandStatus c, object d) => { a.Enabled = _presenter.IsAbleToAnalysis; c = CommandStatus.Executed; });

            commandHandler.RegisterCommandHandlers("FindInvalidObjectsScriptAsAlter", "FindInvalidObjects",
                (ICommand a, ref CommandStatus c, object d) => { btnScriptAsAlter.PerformClick(); c = CommandStatus.Executed; },
                (ICommand a, ref CommandStatus c, object d) => { a.Enabled = btnScriptAsAlter.Enabled; c = CommandStatus.Executed; });

            commandHandler.RegisterCommandHandlers("FindInvalidObjectsScriptAsDrop", "FindInvalidObjects",
                (ICommand a, ref CommandStatus c, object d) => { btnScriptAsDrop.PerformClick(); c = CommandStatus.Executed; },
                (ICommand a, ref CommandStatus c, object d) => { a.Enabled = btnScriptAsDrop.Enabled; c = CommandStatus.Executed; });

            commandHandler.RegisterCommandHandlers("FindInvalidObjectsSaveCommandLine", "FindInvalidObjects",
                (ICommand a, ref CommandStatus c, object d) => { btnSaveCommandLine.PerformClick(); c = CommandStatus.Executed; },
                (ICommand a, ref CommandStatus c, object d) => { a.Enabled = _presenter.IsAbleToAnalysis; c = CommandStatus.Executed; });
        }

        private void parametersPanel_SizeChanged(object sender, EventArgs e)
        {
            if (!sqlViewer.IsCollapsed)
            {
                splitContainer.SuspendLayout();
                splitContainer.IsSplitterFixed = false;
                splitContainer.SplitterPosition = _lastSplitterPosition;
                splitContainer.Panel2.MinSize = _sqlBoxMinHeight;
                splitContainer.ResumeLayout(true);
            }
            else
            {
                splitContainer.SuspendLayout();
                splitContainer.Panel2.MinSize = 0;
                _lastSplitterPosition = splitContainer.SplitterPosition;
                splitContainer.SplitterPosition = splitContainer.Height - (splitContainer.SplitterBounds.Height + sqlViewer.ToolbarHeight + 1);
                splitContainer.IsSplitterFixed = true;
                splitContainer.ResumeLayout(true);
            }
        }

        private void btnrun_ItemClick(object sender, EventArgs e)
        {
            if (_presenter.IsAbleToAnalysis)
            {
                resultView.OnLeave();
                _presenter.StartAnalyze();
            }
        }

        private void btnCopyQuerySql_ItemClick(object sender, ItemClickEventArgs e)
        {
            B_copyToNewQueryWindow_ItemClick(sender, new ItemClickEventArgs(popupMenu.ItemLinks[0].Item, popupMenu.ItemLinks[0]));
        }

        private void B_copyToNewQueryWindow_ItemClick(object sender, ItemClickEventArgs e)
        {
            _presenter.GenerateAlterNewDocumentAction();
        }

        private void B_copyToClipboard_ItemClick(object sender, ItemClickEventArgs e)
        {
            _presenter.GenerateAlterCopyAction();
        }

        private void btnCopyQueryDropSql_ItemClick(object sender, ItemClickEventArgs e)
        {
            B_copyDropToNewQueryWindow_ItemClick(sender, new ItemClickEventArgs(popupMenu2.ItemLinks[0].Item, popupMenu2.ItemLinks[0]));
        }

        private void B_copyDropToNewQueryWindow_ItemClick(object sender, ItemClickEventArgs e)
        {
            _presenter.GenerateDropNewDocumentAction();
        }

        private void B_copyDropToClipboard_ItemClick(object sender, ItemClickEventArgs e)
        {
            _presenter.GenerateDropCopyAction();
        }

        private void btnSaveCommandLine_ItemClick(object sender, ItemClickEventArgs e)
        {
            _presenter.Export();
        }

        private void standaloneBarDockControl_SizeChanged(object sender, EventArgs e)
        {
            mainPanel.RowStyles[0].Height = standaloneBarDockControl.Height;
        }

        private void pbLogo_Click(object sender, EventArgs e)
        {
            Devart.Shell.Common.Utils.MiscUtils.OpenLinkNewWindow("https://www.vendor.example", "Logo");
        }

        private void lbInformation_HyperlinkClick(object sender, DevExpress.Utils.HyperlinkClickEventArgs e)
        {
            btnrun_ItemClick(null, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.components?.Dispose();

                if (popupMenu != null)
                {
                    popupMenu.Dispose();
                    popupMenu = null;
                }

                if (popupMenu2 != null)
                {
                    popupMenu2.Dispose();
                    popupMenu2 = null;
                }

                _presenter.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
