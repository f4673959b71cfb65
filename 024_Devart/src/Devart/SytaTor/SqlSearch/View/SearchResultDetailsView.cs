/*
 * Shows the selected search result in one of two child viewers. The SQL viewer is used for Program
 * and Inclusive search modes, and the data viewer for Data mode. Both share one toolbar of object
 * actions. Setting ViewModel subscribes to its PropertyChanged event, and OnReady (which needs
 * ViewModel set) picks the viewer for the mode, swaps which viewer and which toolbar items are
 * visible, and sets button hints. Later SearchResultItem changes refresh the buttons and pass the
 * item to the current viewer, and FoundObjectsCount changes refresh the count label.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Devart.ComponentModel.Extensions;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.UI.XtraBars;
using Devart.Windows.Forms.XtraBars;
using Devart.SytaTor;
using Devart.SytaTor.SqlSearch.Interfaces;
using Devart.SytaTor.SqlSearch.ViewModel;

namespace Devart.SytaTor.SqlSearch.View
{
    internal class SearchResultDetailsView : ScalableControl
    {
        private SearchResultDetailsViewModel viewModel;
        /// <summary>
        /// Null until the first OnReady; comparing it with the newly chosen viewer tells whether
        /// the visible viewer must be swapped.
        /// </summary>
        private ISearchResultDetailsViewer currentViewer;
        /// <summary>
        /// Raised only after the selected item's Drop returns true.
        /// </summary>
        public event EventHandler SelectedObjectRemoved;

        public SearchResultDetailsView()
        {
            // Order matters: the toolbar setup and the hint override below both use controls that
            // InitializeComponent creates.
            InitializeComponent();
            InitializeStrings();
            InitializeObjectActionsToolBar();
        }

        #region Properties

        public SearchResultDetailsViewModel ViewModel
        {
            get
            {
                return this.viewModel;
            }
            set
            {
                // Unsubscribing the old model first keeps it from still driving this view;
                // assigning null leaves the view detached.
                if (this.viewModel != null)
                {
                    this.viewModel.PropertyChanged -= new PropertyChangedEventHandler(this.viewModel_PropertyChanged);
                }
                this.viewModel = value;
                if (this.viewModel != null)
                {
                    this.viewModel.PropertyChanged += new PropertyChangedEventHandler(this.viewModel_PropertyChanged);
                }
            }
        }

        #endregion //Properties

        #region Methods

        public void UpdateFilter(string filter, bool matchCase, bool wholeWords, bool useWildCards)
        {
            // A null or empty filter sends an empty pattern, otherwise one built from the wildcard
            // and whole-word options. Only the data viewer receives the filter, whatever the mode.
            this.dataViewer.AppendRegExpr(string.IsNullOrEmpty(filter) ? string.Empty : MiscUtils.GetRegexpPattern(filter, useWildCards, wholeWords), matchCase, false, true);
        }

        public void OnReady()
        {
            // Resetting raises PropertyChanged, so the count label is rewritten through
            // viewModel_PropertyChanged.
            this.ViewModel.FoundObjectsCount = 0;

            if (this.ViewModel.Container != null)
            {                
                var explorerService = this.ViewModel.Container.Resolve<IExplorerService>();
                // Without an explorer window, Edit and Delete are hidden; nothing in this class
                // makes them visible again.
                if (explorerService.Window != null)
                    this.btNavigate.Hint = DbStringsRes.FindInDbExplorerCmdTooltip;
                else
                {
                    this.btNavigate.Hint = DbStringsRes.FindInObjectExplorerCmdTooltip;
                    this.btEditObject.Visibility = BarItemVisibility.Never;
                    this.btDelete.Visibility = BarItemVisibility.Never;
                }
            }

            // For example, Data mode gets the navigate-to-data hint, and Program mode without the
            // DbObjectEditors feature gets the navigate-to-source hint.
            if (ServiceManager.Features.IsAvailable("DbObjectEditors") &&
                (this.viewModel.ObjectSearchMode == ObjectSearchMode.Program ||
                 this.viewModel.ObjectSearchMode == ObjectSearchMode.Inclusive))
                this.btEditObject.Hint = DbStringsRes.ButtonEdit_Hint;
            else
                if (this.viewModel.ObjectSearchMode == ObjectSearchMode.Data)
                    this.btEditObject.Hint = CommonServicesSR.NavigateToDataHint;
                else
                    this.btEditObject.Hint = CommonServicesSR.NavigateToSourceHint;

            
            ISearchResultDetailsViewer viewer = null;

            if (this.viewModel.ObjectSearchMode == ObjectSearchMode.Program ||
                this.viewModel.ObjectSearchMode == ObjectSearchMode.Inclusive)
            {
                // The SQL viewer is handed the view model's container each time this mode is
                // chosen.
                this.sqlViewer.IocContainer = this.viewModel.Container;
                viewer = sqlViewer;
            }
            else if (this.viewModel.ObjectSearchMode == ObjectSearchMode.Data)
            {
                viewer = dataViewer;
            }

            // Calling again with the same mode stops here, after the hints are updated, so the
            // viewer is neither reshown nor reloaded.
            if (viewer == this.currentViewer)
                return;

            (this.currentViewer as Control)?.Hide();
            (viewer as Control).Show();
            UpdateButtonsState();

            // The current item is pushed only on the first OnReady; after a later swap, the new
            // viewer gets an item on the next SearchResultItem change.
            if (this.currentViewer == null && this.ViewModel.SearchResultItem != null)
                viewer.OnReady(this.ViewModel.SearchResultItem);

            // The previous viewer's toolbar items are hidden and the new viewer's are shown, so
            // only one group is ever visible.
            if (this.currentViewer != null)
                SetViewerToolBarItemsVisibility(this.currentViewer, BarItemVisibility.Never);

            if (viewer != null)
                SetViewerToolBarItemsVisibility(viewer, BarItemVisibility.Always);
            this.currentViewer = viewer;
        }

        private void InitializeObjectActionsToolBar()
        {
            // BeginUpdate and EndUpdate batch the toolbar changes into one refresh.
            barManager.BeginUpdate();
            
            barManager.Images = ServiceManager.Images.ImageList;
            btNavigate.ImageIndex = ServiceManager.Images.GetImageIndex(900);
            btEditObject.ImageIndex = ServiceManager.Images.GetImageIndex(808);
            btDelete.ImageIndex = ServiceManager.Images.GetImageIndex(8);

            barManager.GetController().PropertiesBar.ScaleIcons = false;

            // Fixed actions come first, then the count label, then each viewer's own items.
            this.tbObjectActions.AddItem(btNavigate);
            this.tbObjectActions.AddItem(btDelete);
            this.tbObjectActions.AddItem(btEditObject);
            this.tbObjectActions.AddItem(lbTotalObjects);
            
            AddToolBarItems(this.sqlViewer);
            // Both viewers' items start hidden until OnReady chooses a viewer.
            SetViewerToolBarItemsVisibility(this.sqlViewer, BarItemVisibility.Never);

            AddToolBarItems(this.dataViewer);
            SetViewerToolBarItemsVisibility(this.dataViewer, BarItemVisibility.Never);

            barManager.EndUpdate();
        }

        private void AddToolBarItems(ISearchResultDetailsViewer viewer)
        {
            BarItem[] items = viewer.GetToolBarItems();
            for (int i = 0; i < items.Length; i++)
                this.tbObjectActions.AddItem(items[i]).BeginGroup = i == 0;
        }

        private void SetViewerToolBarItemsVisibility(ISearchResultDetailsViewer viewer, BarItemVisibility visibility)
        {
            viewer.GetToolBarItems().ForEach(i => i.Visibility = visibility);
        }

        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are compared as literal strings and must match the names the view
            // model raises exactly.
            if (string.Equals(e.PropertyName, "SearchResultItem"))
            {
                UpdateButtonsState();
                currentViewer?.OnReady(this.ViewModel.SearchResultItem);
            }
            else if (string.Equals(e.PropertyName, "FoundObjectsCount"))
                this.lbTotalObjects.Caption = string.Format(CommonServicesSR.SqlSearchFoundMatchesPattern,
                                                            this.ViewModel.FoundObjectsCount);
        }

        private void UpdateButtonsState()
        {
            if (ViewModel.SearchResultItem != null)
            {
                // Navigate and Edit share IsCommandEnable, while Delete also needs the item to
                // report CanBeDropped.
                this.btNavigate.Enabled = this.btEditObject.Enabled = ViewModel.IsCommandEnable;
                this.btDelete.Enabled = ViewModel.IsCommandEnable && ViewModel.SearchResultItem.CanBeDropped;
            }
            else
            {
                // With no item selected, all three action buttons are disabled.
                this.btNavigate.Enabled = this.btEditObject.Enabled = this.btDelete.Enabled = false;
            }
        }

        private void btnNavigate_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.Navigate();
        }

        private void btnEditObject_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Needs OnReady to have set a viewer; the viewer's UpdatePosition runs before the item
            // navigates to its source.
            currentViewer.UpdatePosition();
            this.ViewModel.SearchResultItem.NavigateToSource();
        }

        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A failed drop leaves the selection as it is and raises nothing.
            if (ViewModel.SearchResultItem.Drop())
                SelectedObjectRemoved?.Invoke(this, EventArgs.Empty);
        }

        #endregion // Methods

        /// <summary>
        /// Disposing components also disposes the bar manager, which InitializeComponent registers
        /// in that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private BitmapBarManager barManager;
        private DBar tbObjectActions;

        private DBarButtonItem btNavigate;
        private DBarButtonItem btEditObject;
        private DBarButtonItem btDelete;
        private DBarStaticItem lbTotalObjects;

        private StandaloneBarDockControl standaloneBarDockControl;

        private SearchResultDetailsViewer dataViewer;
        private global::SytaTor.SqlSearch.SqlViewer sqlViewer;
        private BorderControl border;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.standaloneBarDockControl = new global::DevExpress.XtraBars.StandaloneBarDockControl();
            this.sqlViewer = new global::SytaTor.SqlSearch.SqlViewer();
            this.dataViewer = new SearchResultDetailsViewer();
            this.border = new Devart.Shell.Controls.BorderControl();
            this.barManager = new global::Devart.Shell.UI.XtraBars.BitmapBarManager(this.components);
            this.tbObjectActions = new Devart.Windows.Forms.XtraBars.DBar();
            this.btNavigate = new global::Devart.Windows.Forms.XtraBars.DBarButtonItem();
            this.btEditObject = new global::Devart.Windows.Forms.XtraBars.DBarButtonItem();
            this.btDelete = new global::Devart.Windows.Forms.XtraBars.DBarButtonItem();
            this.lbTotalObjects = new Devart.Windows.Forms.XtraBars.DBarStaticItem();
            this.SuspendLayout();
            // 
            // standaloneBarDockControl
            // 
            this.standaloneBarDockControl.AutoSize = true;
            this.standaloneBarDockControl.AutoSizeInLayoutControl = true;
            this.standaloneBarDockControl.CausesValidation = false;
            this.standaloneBarDockControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControl.Location = new System.Drawing.Point(0, 0);
            this.standaloneBarDockControl.Margin = new System.Windows.Forms.Padding(0);
            this.standaloneBarDockControl.Name = "standaloneBarDockControl";
            this.standaloneBarDockControl.Size = new System.Drawing.Size(641, 29);
            // 
            // sqlViewer
            // 
            this.sqlViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sqlViewer.Margin = new System.Windows.Forms.Padding(0);
            this.sqlViewer.Name = "sqlViewer";
            this.sqlViewer.Visible = false;
            // 
            // dataViewer
            // 
            this.dataViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataViewer.Margin = new System.Windows.Forms.Padding(0);
            this.dataViewer.Name = "dataViewer";
            this.dataViewer.Size = new System.Drawing.Size(661, 20);
            this.dataViewer.Visible = false;
            // 
            // border
            // 
            this.border.Dock = System.Windows.Forms.DockStyle.Top;
            this.border.Margin = new System.Windows.Forms.Padding(0);
            this.border.Name = "border";
            this.border.Size = new System.Drawing.Size(661, 1);
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.AllowShowToolbarsPopup = false;
            this.barManager.Bars.Add(this.tbObjectActions);
            this.barManager.DockControls.Add(this.standaloneBarDockControl);
            this.barManager.Form = this;
            this.barManager.MaxItemId = 20;
            // 
            // tbObjectActions
            // 
            this.tbObjectActions.BarName = "tbObjectActions";
            this.tbObjectActions.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.tbObjectActions.OptionsBar.AllowQuickCustomization = false;
            this.tbObjectActions.OptionsBar.DisableClose = true;
            this.tbObjectActions.OptionsBar.DisableCustomization = true;
            this.tbObjectActions.OptionsBar.DrawBorder = false;
            this.tbObjectActions.OptionsBar.DrawDragBorder = false;
            this.tbObjectActions.OptionsBar.UseWholeRow = true;
            this.tbObjectActions.StandaloneBarDockControl = this.standaloneBarDockControl;
            // 
            // btNavigate
            // 
            this.btNavigate.Enabled = false;
            this.btNavigate.Id = 1;
            this.btNavigate.Name = "btNavigate";
            this.btNavigate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNavigate_ItemClick);
            // 
            // btEditObject
            // 
            this.btEditObject.Enabled = false;
            this.btEditObject.Id = 2;
            this.btEditObject.Name = "btEditObject";
            this.btEditObject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditObject_ItemClick);
            // 
            // btDelete
            // 
            this.btDelete.Enabled = false;
            this.btDelete.Hint = "Drop Object";
            this.btDelete.Id = 3;
            this.btDelete.Name = "btDelete";
            this.btDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // lbTotalObjects
            // 
            this.lbTotalObjects.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            this.lbTotalObjects.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.lbTotalObjects.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lbTotalObjects.Id = 1;
            this.lbTotalObjects.Name = "lbTotalObjects";
            // 
            // SearchResultDetailsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.border);
            this.Controls.Add(this.sqlViewer);
            this.Controls.Add(this.dataViewer);
            this.Controls.Add(this.standaloneBarDockControl);
            this.Name = "SearchResultDetailsView";
            this.Size = new System.Drawing.Size(661, 312);
            this.ResumeLayout(false);

        }
        
        /// <summary>
        /// Replaces the designer's literal Delete hint with the resource string.
        /// </summary>
        private void InitializeStrings()
        {
            btDelete.Hint = SqlSearchRes.SearchResultDetailsView_btDelete_Hint;
        }
        #endregion
    }
}
