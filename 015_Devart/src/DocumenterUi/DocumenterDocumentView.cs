/*
 * Hosts the documenter's document window: a toolbar along the top, and a split area with the tree
 * view on the left and the preview on the right. The presenter passed to the constructor drives
 * the window. It adds its views through AddView and switches toolbar buttons and the pane lock
 * through the Get/Set and toggle methods. Toolbar clicks call back into the presenter. The style
 * drop-down is filled from the presenter's style files, and the Style button's caption holds the
 * chosen style: it marks the checked menu item and is passed to the presenter. Text search is
 * passed to a search provider found under the right pane.
 */
namespace DocumenterUi
{
    using Devart.SytaTor.Utils;
    using Devart.Shell;
    using Devart.Shell.Controls;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using Preview;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    internal class DocumenterDocumentView : ToolWindowControl, IDocumentViewControl, IDisposable, ITextSearchProvider
    {
        /// <summary>
        /// Assigned by the host through the Document property; nothing else in this class reads it.
        /// </summary>
        private IDocument _document;
        private bool _modified;
        /// <summary>
        /// Set once, in the constructor, before any control exists, so that CreateStylesMenuItems
        /// and the click handlers can reach the presenter.
        /// </summary>
        private DocumenterPresentation.RootPresenter _model;
        private System.ComponentModel.IContainer components;

        public DocumenterDocumentView(DocumenterPresentation.RootPresenter model)
        {
            // The model must be stored first, because CreateStylesMenuItems reads the style file
            // list from it.
            Model = model;
            InitializeComponent();
            // Runs after InitializeComponent so that the resource strings replace the designer's
            // captions.
            ApplyLocalization();
            SetImages();
            barManager1.GetController().PropertiesBar.ScaleIcons = false;
            HelpKeyword = DbHelpKeywords.DocumntDocumenterView;
            // Runs last, because it adds items to barManager1 and popupMenuStyles, which
            // InitializeComponent creates.
            CreateStylesMenuItems();
        }

        public event EventHandler Changed;

        /// <summary>
        /// These getter and setter pairs let the presenter enable or disable each toolbar button.
        /// Refresh and Generate start disabled in InitializeComponent.
        /// </summary>
        public bool GetGenerateEnabled()
        {
            return btnGenerate.Enabled;
        }

        public void SetGenerateEnabled(bool value)
        {
            btnGenerate.Enabled = value;
        }

        public bool GetAddConnectionEnabled()
        {
            return btnAddConnection.Enabled;
        }

        public void SetAddConnectionEnabled(bool value)
        {
            btnAddConnection.Enabled = value;
        }

        public bool GetStyleEnabled()
        {
            return btnStyle.Enabled;
        }

        public void SetStyleEnabled(bool value)
        {
            btnStyle.Enabled = value;
        }

        public bool GetRefreshEnabled()
        {
            return btnRefresh.Enabled;
        }

        public void SetRefreshEnabled(bool value)
        {
            btnRefresh.Enabled = value;
        }

        /// <summary>
        /// With false the tree and the preview take no input (while the documentation is generated); true gives it
        /// back.
        /// </summary>
        public void ToggleLockUpdateMode(bool value)
        {
            pnHostLeft.Enabled = value;
            pnHostRight.Enabled = value;
        }

        public IDocument Document
        {
            get => _document;
            set => _document = value;
        }

        /// <summary>
        /// Nothing in this view is persisted, which matches LoadFromXml and SaveToXml throwing
        /// NotSupportedException.
        /// </summary>
        public bool HasDataToSerialize => false;

        public bool Modified { get => _modified; set => _modified = value; }

        /// <summary>
        /// The Style button's caption doubles as the name of the current style, and
        /// popupAllFormats_BeforePopup compares menu captions with it.
        /// </summary>
        public string GetStyleCaption()
        {
            return btnStyle.Caption;
        }

        public void SetStyleCaption(string value)
        {
            btnStyle.Caption = value;
        }

        private DocumenterPresentation.RootPresenter Model
        {
            get => _model;
            set => _model = value;
        }

        /// <summary>
        /// Gives 0 when no search provider is found under the right pane.
        /// </summary>
        public int ItemCount => SearchTarget?.ItemCount ?? 0;

        public ITextSearchProvider NextTarget => null;

        /// <summary>
        /// Panel2 holds pnHostRight, where AddView places the preview, so search runs against the
        /// preview side.
        /// </summary>
        public ITextSearchProvider SearchTarget => GetTextSearchTarget(splitContainerVertical.Panel2);

        /// <summary>
        /// At each level only the first child control is examined: it is returned if it is a
        /// provider, otherwise the walk goes into it. An empty container gives null.
        /// </summary>
        private ITextSearchProvider GetTextSearchTarget(Control container)
        {
            foreach (Control ctrl in container.Controls)
            {
                var provider = ctrl as ITextSearchProvider;
                if (provider != null)
                {
                    return provider;
                }
                return GetTextSearchTarget(ctrl);
            }

            return null;
        }

        public void LoadFromXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void SaveToXml(XmlWriter writer, bool differenceMode = false)
        {
            throw new NotSupportedException();
        }

        public void AddView(Control view)
        {
            Guard.ArgumentNotNull(view, "view");

            // Tree views go to the left host and preview views to the right host; any other
            // control type throws.
            if (view is Devart.SytaTor.Documenter.Views.TreeView)
            {
                pnHostLeft.Controls.Add(view);
            }
            else if (view is PreviewView)
            {
                pnHostRight.Controls.Add(view);
            }
            else
            {
                throw new InvalidOperationException(string.Format("The type of view '{0}' is unknown.", view.GetType().Name));
            }
        }

        protected override void OnDefaultStyleChanged(IVisualStyleService styleService)
        {
            // Glyphs are fetched again so that they follow the new visual style.
            this.SetImages();

            base.OnDefaultStyleChanged(styleService);
        }

        private void SetImages()
        {
            btnAddConnection.LargeGlyph = ServiceManager.Images.GetImage(804, 24, 24);
            btnRefresh.LargeGlyph = ServiceManager.Images.GetImage(43, 24, 24);
            btnGenerate.LargeGlyph = ServiceManager.Images.GetImage(3002, 24, 24);
            btnStyle.LargeGlyph = ServiceManager.Images.GetImage(3003, 24, 24);
        }

        private void barItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            Model.OnEditConnections(null);
        }

        private void barButtonItem5_ItemClick(object sender, ItemClickEventArgs e)
        {
            Model.ResetAsync();
        }

        private void OnButtonItemClick(object sender, ItemClickEventArgs e)
        {
            Model.GenerateDocumentationAsync();
        }

        private void barDebugDesign_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void CreateStylesMenuItems()
        {
            // Each style file becomes one check item whose caption is the file name without its
            // extension.
            var menuItemNames = Model.GetStyleFiles();
            var index = 1;
            foreach (var item in menuItemNames)
            {
                var itemName = Path.GetFileNameWithoutExtension(item);
                var barCheckItem = new BarCheckItem();
                barCheckItem.Caption = itemName;
                barCheckItem.Id = 13 + index;
                barCheckItem.Name = "barCheckItem" + index;
                barCheckItem.Visibility = BarItemVisibility.Always;
                barCheckItem.ItemClick += this.MenuItem_Click;

                barManager1.Items.Add(barCheckItem);

                // A style named "Default" (in any letter case) is moved to the top of the menu;
                // the others keep the list's order. For example, the files Blue and Default give
                // the menu Default, Blue.
                if (itemName.Equals("Default", StringComparison.InvariantCultureIgnoreCase))
                {
                    popupMenuStyles.LinksPersistInfo.Insert(0, new LinkPersistInfo(barCheckItem));
                }
                else
                {
                    popupMenuStyles.LinksPersistInfo.Add(new LinkPersistInfo(barCheckItem));
                }
            }
        }

        private void popupAllFormats_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            foreach (LinkPersistInfo item in popupMenuStyles.LinksPersistInfo)
            {
                var barCheckItem = (BarCheckItem)item.Item;
                // Exact, case-sensitive caption match, so at most the item equal to the current
                // style caption shows a check mark each time the menu opens.
                barCheckItem.Checked = barCheckItem.Caption == GetStyleCaption();
            }
        }

        private void MenuItem_Click(object sender, ItemClickEventArgs e)
        {
            // The caption is set first, because SetStyle reads the new style back through
            // GetStyleCaption.
            SetStyleCaption(e.Item.Caption);
            Model.SetStyle(GetStyleCaption());
        }

        protected override void Dispose(bool disposing)
        {
            // components owns barManager1 and popupMenuStyles, so disposing it releases the
            // toolbar and the style menu.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a split area with two panes of at least 250 pixels each, below a
        /// non-customizable top toolbar. Refresh and Generate start disabled, and Debug Design is
        /// never shown.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            splitContainerVertical = new SplitContainerControl();
            pnHostLeft = new BorderControl();
            pnHostRight = new BorderControl();
            barManager1 = new BarManager(components);
            bar1 = new Bar();
            btnAddConnection = new BarLargeButtonItem();
            btnRefresh = new BarLargeButtonItem();
            btnGenerate = new BarLargeButtonItem();
            btnStyle = new BarLargeButtonItem();
            popupMenuStyles = new PopupMenu(components);
            bar_DebugDesign = new BarButtonItem();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(splitContainerVertical)).BeginInit();
            splitContainerVertical.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(popupMenuStyles)).BeginInit();
            SuspendLayout();
            splitContainerVertical.Dock = DockStyle.Fill;
            splitContainerVertical.Location = new System.Drawing.Point(0, 29);
            splitContainerVertical.Margin = new Padding(0);
            splitContainerVertical.Name = "splitContainerVertical";
            splitContainerVertical.Panel1.Controls.Add(pnHostLeft);
            splitContainerVertical.Panel1.MinSize = 250;
            splitContainerVertical.Panel2.Controls.Add(pnHostRight);
            splitContainerVertical.Panel2.MinSize = 250;
            splitContainerVertical.Size = new System.Drawing.Size(758, 380);
            splitContainerVertical.SplitterPosition = 361;
            splitContainerVertical.TabIndex = 1;
            pnHostLeft.Dock = DockStyle.Fill;
            pnHostLeft.Location = new System.Drawing.Point(0, 0);
            pnHostLeft.Name = "pnHostLeft";
            pnHostLeft.Padding = new Padding(0, 1, 1, 0);
            pnHostLeft.Size = new System.Drawing.Size(361, 380);
            pnHostLeft.TabIndex = 0;
            pnHostRight.Dock = DockStyle.Fill;
            pnHostRight.Location = new System.Drawing.Point(0, 0);
            pnHostRight.Name = "pnHostRight";
            pnHostRight.Padding = new Padding(1, 1, 0, 0);
            pnHostRight.Size = new System.Drawing.Size(392, 380);
            pnHostRight.TabIndex = 0;
            barManager1.Bars.AddRange(new Bar[] { bar1 });
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new BarItem[] { btnAddConnection, btnRefresh, btnGenerate, bar_DebugDesign, btnStyle });
            barManager1.MaxItemId = 14;
            bar1.BarName = "Tools";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = BarDockStyle.Top;
            bar1.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(btnAddConnection), new LinkPersistInfo(btnRefresh, true), new LinkPersistInfo(btnGenerate, true), new LinkPersistInfo(btnStyle), new LinkPersistInfo(bar_DebugDesign) });
            bar1.OptionsBar.AllowQuickCustomization = false;
            bar1.OptionsBar.DisableCustomization = true;
            bar1.OptionsBar.DrawBorder = false;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.OptionsBar.UseWholeRow = true;
            bar1.Text = "Tools";
            btnAddConnection.Caption = "Add Connection...";
            btnAddConnection.CaptionAlignment = BarItemCaptionAlignment.Right;
            btnAddConnection.Id = 3;
            btnAddConnection.Name = "btnAddConnection";
            btnAddConnection.ItemClick += this.barItem1_ItemClick;
            btnRefresh.Caption = "Refresh";
            btnRefresh.CaptionAlignment = BarItemCaptionAlignment.Right;
            btnRefresh.Enabled = false;
            btnRefresh.Id = 4;
            btnRefresh.Name = "btnRefresh";
            btnRefresh.ItemClick += this.barButtonItem5_ItemClick;
            btnGenerate.Caption = "Generate...";
            btnGenerate.CaptionAlignment = BarItemCaptionAlignment.Right;
            btnGenerate.Enabled = false;
            btnGenerate.Id = 10;
            btnGenerate.Name = "btnGenerate";
            btnGenerate.ItemClick += this.OnButtonItemClick;
            btnStyle.ActAsDropDown = true;
            btnStyle.Alignment = BarItemLinkAlignment.Right;
            btnStyle.AllowDrawArrow = true;
            btnStyle.AllowHtmlText = DevExpress.Utils.DefaultBoolean.False;
            btnStyle.ButtonStyle = BarButtonStyle.DropDown;
            btnStyle.CaptionAlignment = BarItemCaptionAlignment.Right;
            btnStyle.DropDownControl = popupMenuStyles;
            btnStyle.Hint = "Style";
            btnStyle.Id = 12;
            btnStyle.Name = "btnStyle";
            popupMenuStyles.Manager = barManager1;
            popupMenuStyles.Name = "popupMenuStyles";
            popupMenuStyles.BeforePopup += this.popupAllFormats_BeforePopup;
            bar_DebugDesign.Caption = "Debug Design";
            bar_DebugDesign.Id = 11;
            bar_DebugDesign.Name = "btnDebugDesign";
            bar_DebugDesign.Visibility = BarItemVisibility.Never;
            bar_DebugDesign.ItemClick += this.barDebugDesign_ItemClick;
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Size = new System.Drawing.Size(758, 29);
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 409);
            barDockControlBottom.Size = new System.Drawing.Size(758, 0);
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 29);
            barDockControlLeft.Size = new System.Drawing.Size(0, 380);
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(758, 29);
            barDockControlRight.Size = new System.Drawing.Size(0, 380);
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainerVertical);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "DocumeterDocumentView";
            Size = new System.Drawing.Size(758, 409);
            ((System.ComponentModel.ISupportInitialize)(splitContainerVertical)).EndInit();
            splitContainerVertical.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(popupMenuStyles)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Replaces the captions of the toolbar, its buttons and the Style hint with resource
        /// strings. The Style caption itself stays empty until a style is chosen.
        /// </summary>
        private void ApplyLocalization()
        {
            bar1.Text = Devart.SytaTor.DocumenterRes.DocumeterDocumentView_bar_Text;
            btnAddConnection.Caption = Devart.SytaTor.DocumenterRes.DocumeterDocumentView_btnAddConnection_Caption;
            btnRefresh.Caption = Devart.SytaTor.DocumenterRes.DocumeterDocumentView_btnRefresh_Caption;
            btnGenerate.Caption = Devart.SytaTor.DocumenterRes.DocumeterDocumentView_btnGenerate_Caption;
            bar_DebugDesign.Caption = Devart.SytaTor.DocumenterRes.DocumeterDocumentView_btnDebugDesign_Caption;
            btnStyle.Hint = Devart.SytaTor.DocumenterRes.DocumeterDocumentView_btnStyle_Hint;
        }

        private SplitContainerControl splitContainerVertical;
        /// <summary>
        /// Left host for the tree view; ToggleLockUpdateMode enables and disables it together with
        /// pnHostRight.
        /// </summary>
        private BorderControl pnHostLeft;
        private BorderControl pnHostRight;
        private BarManager barManager1;
        private Bar bar1;
        private BarLargeButtonItem btnAddConnection;
        private BarLargeButtonItem btnRefresh;
        private BarLargeButtonItem btnGenerate;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem bar_DebugDesign;
        private BarLargeButtonItem btnStyle;
        /// <summary>
        /// Drop-down of the Style button, filled at run time by CreateStylesMenuItems.
        /// </summary>
        private PopupMenu popupMenuStyles;
    }
}
