/*
 * Implements a wizard page that shows the synchronization action plan and its warnings on two
 * tabs. On reload the presenter builds the plan on a thread, and a wait overlay appears if the
 * build takes longer than 300 ms. When the build completes, the callback fills a two-column table
 * that the grid groups by group index, and an image combo editor turns each index into a group
 * header with a caption and an icon. The same callback has the presenter build warnings into the
 * shared view model, adds counts to both tab titles, and switches to the warnings tab when any
 * entry is above information level. The warnings list box is filled only when its tab is shown,
 * and it draws each entry itself, with the measure and draw handlers sharing the same margins and
 * text width.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Text;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;
using XtraTab = Devart.Windows.Forms.XtraTab;
using Devart.Windows.Forms.Data;

namespace Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization
{
    using CompareRes = SytaTor.CompareRes;
    using GlossaryRes = Devart.Shell.GlossaryRes;
	using SytaTor;
	using Devart.Shell.UI.Accessibility;
	using Devart.Shell.Common.Utils;

	/// <summary>
	/// A page showing a whole plan of schema and data synchronization
	/// </summary>
	public partial class DatabaseSynchronizationSummaryPage<TComparisonObject> :
        WizardPage where TComparisonObject : class, IComparisonObject
    {
        /// <summary>
        /// Ties the page to its wizard, which must be a DatabaseSynchronizationWizard of the same
        /// object type or the cast throws. The presenter and view model created here are shared by
        /// every later step: the presenter fills the view model, and the page reads ActionPlan and
        /// WarningsList from it. No plan is built here; that waits for LoadStateInternal with
        /// reload set.
        /// </summary>
        public DatabaseSynchronizationSummaryPage(IWizard wizard)
            : base(wizard)
        {
            Tracer.WriteInfoLine("SynchronizationSummaryPage: Create.");

            InitializeComponent();

            InitializeLocalizableStrings();

            this.tabControl.AttachCustomAccessibility(null);

            synchronizationWizard = (DatabaseSynchronizationWizard<TComparisonObject>)wizard;

            viewModel = new SummaryViewModel(this.synchronizationWizard.Options);
            presenter = new SummaryPagePresenter<TComparisonObject>(this.synchronizationWizard.Container,
                this.synchronizationWizard.DatabaseSynchronization, this.viewModel);

            this.warningInfoImage = ServiceManager.Images.GetImage(21,
              SkinColors.ExplorerTreeColor);
            this.warningErrorImage = ServiceManager.Images.GetImage(20,
              SkinColors.ExplorerTreeColor);
            warningWarningImage = ServiceManager.Images.GetImage(22,
              SkinColors.ExplorerTreeColor);

            stringPainter = new StringPainter();

            // The grid is bound to an empty table at once so PopulateColumns below can create its
            // columns from that schema: column 0 is the int group index, column 1 the action text.
            CreateWarningDataTable();
            this.planGrid.DataSource = this.warningDataTable;

            this.actionsEdit = new RepositoryItemImageComboBox();
            this.actionsEdit.SmallImages = ServiceManager.Images.ImageList;
            this.actionsEdit.AllowHtmlDraw = DefaultBoolean.True;

            // Column 0 shows the group index through the image combo editor. It sorts by the raw
            // index, so groups keep plan order rather than caption order, and it filters by the
            // shown caption. It is also the grouping column, so each plan group becomes a
            // collapsible group row.
            this.planView.PopulateColumns();
            this.planView.Columns[0].ColumnEdit = this.actionsEdit;
            this.planView.Columns[0].SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            this.planView.Columns[0].FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.planView.Columns[0].Group();

            // The same two handlers serve this context menu, opened by planView_ShowGridMenu and
            // the Apps key, and the expand and collapse buttons, whose Click events are wired to
            // the menu handlers.
            planMenu = new GridViewMenu(this.planView);
            miExpandAll = new DevExpress.Utils.Menu.DXMenuItem()
            {
                Image = ServiceManager.Images.GetImage(66),
            };
            miExpandAll.Click += miExpandAll_Click;
            miExpandAll.Caption = ControlsSR.ExpandAll;

            miCollapseAll = new DevExpress.Utils.Menu.DXMenuItem()
            {
                Image = ServiceManager.Images.GetImage(67),
            };
            miCollapseAll.Click += miCollapseAll_Click;
            miCollapseAll.Caption = ControlsSR.CollapseAll;

            planMenu.Items.Add(miExpandAll);
            planMenu.Items.Add(miCollapseAll);

            this.btnExpand.ToolTip = ControlsSR.ExpandAll;
            this.btnCollapse.ToolTip = ControlsSR.CollapseAll;

            this.btnExpand.ImageList = this.btnCollapse.ImageList = ServiceManager.Images.ImageList;
            this.btnExpand.ImageIndex = ServiceManager.Images.GetImageIndex(66);
            this.btnCollapse.ImageIndex = ServiceManager.Images.GetImageIndex(67);

            // The label is a child of the page, not of the tab control, so it must sit above the
            // tab control in z-order to stay visible where OnSizeChanged places it.
            this.lbSyncObjectsInfo.BringToFront();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The disposed flag keeps a repeated Dispose from disposing the menu and its items
            // twice.
            if (!disposed && disposing)
            {
                planMenu.Dispose();
                miExpandAll.Dispose();
                miCollapseAll.Dispose();
                // warningsGraphics is only created on demand, so it can still be null here.
                if (warningsGraphics != null)
                {
                    warningsGraphics.Dispose();
                }

                disposed = true;

                // stop AP if wizard page is closed during the AP is building
                presenter.StopBuildActionPlan();
            }

            base.Dispose(disposing);
        }

        public override void SaveState()
        {
            Tracer.WriteInfoLine("SynchronizationSummaryPage: Save state.");
            base.SaveState();
        }

        /// <summary>
        /// Does nothing beyond the base call unless reload is set. On reload the plan is marked
        /// stale and rebuilt with force, so any build in progress is stopped and started over. In
        /// this class the two label calls then hide the objects-info label and empty its text; both
        /// are virtual.
        /// </summary>
        protected override void LoadStateInternal(bool reload)
        {
            Tracer.WriteInfoLine("SynchronizationSummaryPage: Load state, reload = {0}.", reload);
            base.LoadStateInternal(reload);

            if (!reload)
            {
                return;
            }

            this.tabControl.SelectedTabPage = this.tpActionPlan;
            invalidateActionPlan = true;
            CreateActionPlan(true);
            UpdateSyncObjectsInfo();
            SetSyncObjectsInfo(string.Empty);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (lbSyncObjectsInfo != null)
            {
                var dist = 4;
                var margin = 4;

                // Pins the label to the top-right of the tab control. Example: tab control Right
                // 595 and label width 265 give x = 595 - 265 - 4 = 326, and tab control Top 8
                // gives y = 12.
                var x = tabControl.Right - lbSyncObjectsInfo.Width - margin;
                var y = tabControl.Top + dist;

                lbSyncObjectsInfo.Location = new Point(x, y);
            }
        }

        /// <summary>
        /// Hides the label by default; it is virtual so a derived page can show it, with
        /// SetSyncObjectsInfo supplying the text.
        /// </summary>
        protected virtual void UpdateSyncObjectsInfo()
        {
            lbSyncObjectsInfo.Visible = false;
        }

        protected virtual void SetSyncObjectsInfo(string text)
        {
            lbSyncObjectsInfo.Text = text;
        }

        /// <summary>
        /// Builds the table the plan grid binds to, one row per action: group holds the position of
        /// its plan group and value the action text. A new table is made on each call, so old rows
        /// are dropped rather than cleared.
        /// </summary>
        private void CreateWarningDataTable()
        {
            warningDataTable = new DataTable { Locale = CultureInfo.InvariantCulture };
            warningDataTable.Columns.Add("group", typeof (int));
            warningDataTable.Columns.Add("value", typeof (string));
        }

        /// <summary>
        /// Asks the presenter to refill viewModel.WarningsList, then appends its count to the
        /// warnings tab caption, for example (3). The tab is brought forward only if some entry has
        /// a category other than Information or None; a list of only information messages leaves
        /// the current tab selected.
        /// </summary>
        private void UpdateWarningsList()
        {
            presenter.BuildWarnings();

            if (viewModel.WarningsList != null)
            {
			    this.tpWarnings.Text = string.Format("{0} ({1})", CompareRes.DatabaseSynchronizationSummaryPage_tpWarnings_Text,
                    viewModel.WarningsList.Count());

	            if (viewModel.WarningsList.Any())
	            {
		            var onlyInfoMessages = true;
					foreach (var warning in viewModel.WarningsList)
					{
						if (warning.Category != ErrorCategory.Information && warning.Category != ErrorCategory.None)
						{
							onlyInfoMessages = false;
							break;
						}
					}

		            if (!onlyInfoMessages)
		            {
			            this.tabControl.SelectedTabPage = this.tpWarnings;
		            }
	            }
            }
            // When the tab is switched just above, the page-changing handler runs while this flag
            // is still unset and so fills nothing. The explicit call below fills the list in that
            // case. If the tab is not showing, the list is filled on the next switch to it.
            warningsListInitialized = true;
            if (this.tabControl.SelectedTabPage == this.tpWarnings)
                UpdateWarningsListUI();
        }

        /// <summary>
        /// Maps a category to the label used when copying warnings: Error and Critical give Error,
        /// Warning gives Warning, and every other category gives Info.
        /// </summary>
        private String GetWarningInfoName(ErrorCategory ecWarningType)
        {
            if (ecWarningType == ErrorCategory.Error || ecWarningType == ErrorCategory.Critical)
				return GlossaryRes.Error;
            if (ecWarningType == ErrorCategory.Warning)
				return GlossaryRes.Warning;
			return GlossaryRes.Info;
        }

        /// <summary>
        /// Fills the list box from the view model and clears the stale flag. An empty or missing
        /// list leaves the box cleared and disabled, and the flag stays set, so the next visit to
        /// the tab runs this again.
        /// </summary>
        private void UpdateWarningsListUI()
        {
            this.lbxWarnings.Items.Clear();

            if (viewModel.WarningsList == null
                || !viewModel.WarningsList.Any())
            {
                this.lbxWarnings.Enabled = false;
                return;
            }
            this.lbxWarnings.Enabled = true;

            lbxWarnings.BeginUpdate();
            try
            {
                foreach (var di in viewModel.WarningsList)
                {
                    this.lbxWarnings.Items.Add(di);
                }
                // No item starts selected, so Ctrl+C copies nothing until the user picks entries.
                lbxWarnings.SelectedIndex = -1;
            }
            finally
            {
                lbxWarnings.EndUpdate();
            }
            warningsListInitialized = false;
        }

        /// <summary>
        /// A 3-pixel gap scaled for the current DPI, used for every spacing in measuring and
        /// drawing warnings.
        /// </summary>
        private int DefaultMargin()
        {
            return WinUtils.Scale(3);
        }

        /// <summary>
        /// Returns the height of one warning item, mirroring the layout in lbxWarnings_DrawItem:
        /// two one-line rows for synopsis and object name, the wrapped description, and five
        /// margins. Example: font height 13, margin 3 and a description 26 high give 2*13 + 5*3 +
        /// 26 = 67.
        /// </summary>
        private int GetWarningItemHeight(WarningInfo warning, MeasureItemEventArgs ev)
        {
            // The font height is measured once from a single letter and cached, with zero meaning
            // not yet measured. DrawItem reads the same cached value.
            if (warningsFontHeight == 0)
            {
                warningsFontHeight = TextUtils.GetStringSize(ev.Graphics, "A", lbxWarnings.Font).Height;
            }
            int descrHeight;
            int margin = DefaultMargin();
            int dl = ev.ItemWidth - (warningInfoImage.Width + 3 * margin);
            using (var appearance = CreateWarningsAppearance())
            {
                descrHeight = stringPainter.Calculate(ev.Graphics, appearance,
                    warning.Description, dl).Bounds.Size.Height;
            }

            int h = 2 * warningsFontHeight + 5 * margin +
                descrHeight;
            return h;
        }

        /// <summary>
        /// Returns a new appearance that wraps at word boundaries and aligns top-left. Measuring
        /// and drawing both use it so wrapped heights agree; callers dispose it.
        /// </summary>
        private AppearanceObject CreateWarningsAppearance()
        {
            var result = new AppearanceObject(null)
                {
                    TextOptions = {Trimming = Trimming.Word, WordWrap = WordWrap.Wrap, 
					HAlignment = DevExpress.Utils.HorzAlignment.Near, VAlignment = VertAlignment.Top},
                    Options = {UseTextOptions = true},
                };

            return result;
        }

        /// <summary>
        /// Rebuilds the plan only when it was marked stale or force is set. The flag is cleared
        /// first, so a tab switch during the build does not start another one. The running build is
        /// stopped, the grid unbound and the combo items cleared, so no old rows show while the new
        /// plan is built; TaskCompleted refills both.
        /// </summary>
        private void CreateActionPlan(bool force)
        {
            if (!invalidateActionPlan && !force)
            {
                return;
            }

            invalidateActionPlan = false;

            presenter.StopBuildActionPlan();

            actionsEdit.Items.Clear();
            this.planGrid.DataSource = null;
	        this.tpActionPlan.Text = CompareRes.DatabaseSynchronizationSummaryPage_tpActionPlan_Text;

            // Waiting up to 300 ms lets a quick build finish without an overlay; only a slower
            // build shows it, and TaskCompleted closes it. If no thread is returned, nothing is
            // awaited.
            var thread = presenter.StartBuildActionPlan(this.actionsEdit.Items, TaskCompleted);
            if (thread != null)
            {
                if (!thread.Join(300))
                {
                    this.waitOverlayHandle = WaitOverlayControl.Show(this, 300);
                }
            }
        }

        /// <summary>
        /// Replaces the texts set in InitializeComponent with resource strings, which is why it
        /// runs right after that call.
        /// </summary>
        private void InitializeLocalizableStrings()
        {
            this.tpActionPlan.Text = CompareRes.DatabaseSynchronizationSummaryPage_tpActionPlan_Text;
            this.tpActionPlan.Tooltip = CompareRes.DatabaseSynchronizationSummaryPage_tpActionPlan_Tooltip;
            this.tpWarnings.Text = CompareRes.DatabaseSynchronizationSummaryPage_tpWarnings_Text;
            this.tpWarnings.Tooltip = CompareRes.DatabaseSynchronizationSummaryPage_tpWarnings_Tooltip;
            this.lbPlanHeader.Text = CompareRes.DatabaseSynchronizationSummaryPage_lbPlanHeader_Text;
            this.lbSyncObjectsInfo.Text = CompareRes.DatabaseSynchronizationSummaryPage_lbSyncObjectsInfo_Text;
        }

        /// <summary>
        /// Runs when the plan build finishes and turns viewModel.ActionPlan into grid rows. Each
        /// group becomes one combo item keyed by its position, and each of its actions becomes one
        /// row carrying that position. Example: group A with two actions and group B with one give
        /// combo items 0 and 1 and rows (0,a1), (0,a2), (1,b1), shown as two group rows.
        /// </summary>
        private void TaskCompleted(object sender, EventArgs e)
        {
            WaitOverlayControl.Close(ref waitOverlayHandle);

            this.planView.BeginUpdate();
            this.planView.BeginDataUpdate();
            CreateWarningDataTable();
            this.planGrid.DataSource = this.warningDataTable;
            var groupIndex = 0;
            try
            {
                foreach (var group in viewModel.ActionPlan)
                {
                    // ImageComboBoxItem takes caption, value and image index, so Item1 is the
                    // header text, the position is the value matched against the grid's group
                    // column, and Item2 picks the icon.
                    this.actionsEdit.Items.Add(new ImageComboBoxItem(group.Item1, groupIndex, group.Item2));
                    foreach (var action in group.Item3)
                    {
                        warningDataTable.Rows.Add(groupIndex, action);
                    }
                    groupIndex++;
                }
            }
            finally
            {
                this.planView.EndDataUpdate();
                this.planView.EndUpdate();
            }

            // The count in the tab title is the number of groups, not of actions. Warnings are
            // built only from here, after the plan.
            this.tpActionPlan.Text = string.Format("{0} ({1})", CompareRes.DatabaseSynchronizationSummaryPage_tpActionPlan_Text,
                viewModel.ActionPlan.Count);
            UpdateWarningsList();
        }

        /// <summary>
        /// Set once in the constructor from the wizard passed in; protected for use by derived
        /// pages.
        /// </summary>
        protected DatabaseSynchronizationWizard<TComparisonObject> synchronizationWizard;

        /// <summary>
        /// Runs before the tab changes. Showing the warnings tab fills the list box only if it is
        /// stale. Showing the action plan tab rebuilds the plan only if it was marked stale, since
        /// CreateActionPlan is called without force.
        /// </summary>
        private void tabControl_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
        {
            if (e.Page == this.tpWarnings && warningsListInitialized)
            {
                UpdateWarningsListUI();
            }

            if (e.Page == this.tpActionPlan)
            {
                CreateActionPlan(false);
            }
        }

        void miCollapseAll_Click(object sender, EventArgs e)
        {
            this.planView.CollapseAllGroups();
        }

        void miExpandAll_Click(object sender, EventArgs e)
        {
            this.planView.ExpandAllGroups();
        }

        private void edFilter_ApplyFilter(object sender, ApplyFilterEventArgs e)
        {
            // All groups are expanded after filtering so that matching rows inside collapsed
            // groups become visible.
            FilterControlUtils.ApplyGridFilter(planView, e, false);
            planView.ExpandAllGroups();
        }

        void planView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Every grid menu request is answered with the expand/collapse menu, whatever part of
            // the grid was clicked.
            e.Menu = planMenu;
        }

        private void planView_KeyUp(object sender, KeyEventArgs e)
        {
            // The Apps key opens the same menu. It appears at the mouse position in grid
            // coordinates when the mouse lies within the grid's bounds, and at point (0,0)
            // otherwise.
            if (e.KeyCode == Keys.Apps)
            {
                var pPopup = new Point();
                if (planGrid.Bounds.Contains(PointToClient(Control.MousePosition)))
                {
                    pPopup = planGrid.PointToClient(Control.MousePosition);
                }
                planMenu.Show(pPopup);
            }
        }

        private void toolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (warningsGraphics == null)
            {
                warningsGraphics = CreateGraphics();
            }
            var pt = planView.CalcHitInfo(e.ControlMousePosition);
            if (planView.IsGroupRow(pt.RowHandle))
            {
                var maxWidth = ((GridViewInfo)this.planView.GetViewInfo()).ClientBounds.Width -
                    WinUtils.Scale(38);
                var text = planView.GetGroupRowDisplayText(pt.RowHandle);
                var size = planView.PaintAppearance.GroupRow.CalcTextSize(warningsGraphics, text, 0);
                if (size.Width > maxWidth)
                {
                    e.Info = new ToolTipControlInfo(pt.RowHandle, text);
                }
            }
        }

        /// <summary>
        /// Draws one warning in three rows: the category icon with a bold synopsis, then the
        /// object's image with a bold object name, indented past the category icon, then the
        /// wrapped description at that indent. Setting Handled stops the default drawing. Spacing
        /// must stay in step with GetWarningItemHeight, or text is clipped or rows gain gaps.
        /// </summary>
        private void lbxWarnings_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            if (e.Index < 0 || lbxWarnings.Items.Count == 0)
            {
                return;
            }
            e.Handled = true;

            var isFocused = (e.State & DrawItemState.Focus) != 0;
            var sf = new StringFormat()
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
            };

            e.Appearance.DrawBackground(e.Cache, e.Bounds);

            var warning = (WarningInfo)lbxWarnings.Items[e.Index];

            var m = DefaultMargin();
            var x = e.Bounds.Left + m;
            var y = e.Bounds.Top + m;

            Image image;
            // Error, Fatal and Critical use warningErrorImage, Warning uses warningInfoImage, and
            // every other category uses warningWarningImage.
            switch (warning.Category)
            {
                case ErrorCategory.Error:
                case ErrorCategory.Fatal:
                case ErrorCategory.Critical:
                    image = warningErrorImage;
                    break;
                case ErrorCategory.Warning:
                    image = warningInfoImage;
                    break;
                default:
                    image = warningWarningImage;
                    break;
            }
            e.Graphics.DrawImage(image, x, y);
            var brush = e.Appearance.GetForeBrush(e.Cache);
            x += image.Width + m;
            var r = new Rectangle(x, y, e.Bounds.Width, image.Height);
            e.Cache.DrawString(warning.Synopsis, VisualStyleConstants.FontUIBold, 
                brush, r, sf);

            y += warningsFontHeight + m;
            image = ServiceManager.Images.GetImage(warning.ImageId, SkinColors.ExplorerTreeColor);
            e.Graphics.DrawImage(image, x, y);
            x += m + image.Width;
            r.X = x;
            r.Y = y;
            r.Height = image.Height;
            e.Cache.DrawString(warning.ObjectName, VisualStyleConstants.FontUIBold,
                brush, r, sf);
            // x returns to the indent after the category icon, where the description starts.
            x -= m + image.Width;

            y += warningsFontHeight + m + WinUtils.Scale(2);
            // Uses the same width as GetWarningItemHeight, so the description wraps at the points
            // it was measured with.
            var textWidth = e.Bounds.Width - (warningInfoImage.Width + 3 * m);
            var textRect = new Rectangle(x, y, textWidth, e.Bounds.Height);
            using (var appearance = CreateWarningsAppearance())
            {
                appearance.ForeColor = e.Appearance.GetForeColor();
                stringPainter.DrawString(e.Cache, appearance,
                    warning.Description, textRect);
            }
            // A one-pixel line along the bottom edge separates items.
            var clr = ServiceManager.VisualStyle.GetColor(SkinColors.BorderDefaultColor);
            e.Graphics.DrawLine(e.Cache.GetPen(clr), e.Bounds.Left, e.Bounds.Bottom - 1,
                                e.Bounds.Right, e.Bounds.Bottom - 1);

            if (isFocused)
            {
                using (var pen = new Pen(brush))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    e.Graphics.DrawRectangle(pen, e.Bounds.X,
                       e.Bounds.Y, e.Bounds.Width - e.Bounds.X,
                       e.Bounds.Height - 2);
                }
            }
        }

        private void lbxWarnings_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+C or Ctrl+Insert without Shift copies the selected warnings as synopsis, object
            // name and Category: description lines, one entry straight after another. Example for
            // two: S1, O1, Error: D1, S2, O2, Warning: D2, each on its own line. With nothing
            // selected sb stays null and nothing is copied.
            if ((e.KeyCode == Keys.C || e.KeyCode == Keys.Insert) 
                && e.Control && !e.Shift)
            {
                StringBuilder sb = null;
                for (var i = 0; i < lbxWarnings.SelectedItems.Count; i++)
                {
                    var warning = (WarningInfo)lbxWarnings.SelectedItems[i];
                    if (i == 0)
                    {
                        sb = new StringBuilder();
                    }
                    else
                    {
                        sb.AppendLine();
                    }
                    sb.AppendLine(warning.Synopsis);
                    sb.AppendLine(warning.ObjectName);
                    sb.AppendFormat("{0}: {1}", GetWarningInfoName(warning.Category), warning.Description);
                }

                if (sb != null)
                {
                    // Any exception from the clipboard is swallowed, so a failed copy is silent.
                    try
                    {
                        ClipboardUtils.SetDataToClipboard(sb.ToString(), true);
                    }
                    catch
                    {}
                }
            }
        }

        /// <summary>
        /// Each item gets the full list width and its own height, so long descriptions make taller
        /// rows.
        /// </summary>
        private void lbxWarnings_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            if (e.Index >= 0 && lbxWarnings.Items.Count > 0)
            {
                e.ItemWidth = lbxWarnings.GetItemWidth();
                e.ItemHeight = GetWarningItemHeight((WarningInfo)lbxWarnings.Items[e.Index], e);
            }
        }

        /// <summary>
        /// Set when the overlay is shown and passed by reference to Close in TaskCompleted.
        /// </summary>
        private WaitOverlayControlHandle waitOverlayHandle;
        private readonly DevExpress.Utils.Text.StringPainter stringPainter;
        private System.Drawing.Graphics warningsGraphics;
        private bool disposed;
        /// <summary>
        /// Set only on reload; cleared when CreateActionPlan starts a rebuild.
        /// </summary>
        private bool invalidateActionPlan;
        private DataTable warningDataTable;
        private readonly SummaryViewModel viewModel;
        private readonly SummaryPagePresenter<TComparisonObject> presenter;
        private readonly Image warningInfoImage;
        private readonly Image warningErrorImage;
        private readonly Image warningWarningImage;
        /// <summary>
        /// True when WarningsList was rebuilt but the list box has not yet been refilled.
        /// </summary>
        private bool warningsListInitialized;
        /// <summary>
        /// Zero until the first item is measured.
        /// </summary>
        private int warningsFontHeight;
    }
}
