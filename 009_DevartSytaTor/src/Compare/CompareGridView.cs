/*
 * Grid view for one comparison result state: the ComparisonState passed to the constructor decides
 * which menu items appear, whether diffs can be viewed and how columns are best-fitted. Columns
 * whose caption equals a marker string act as separators. Their headers and row area are painted
 * with the window color, and their Tag carries the two columns they pair for best-fit.
 * Context-menu items wrap shell commands stored in each item's Tag, and a click sends that command
 * back through the command service with this view as the target.
 */
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections;
using System.Windows.Forms;
using Devart.Controls;
using DevExpress.XtraGrid.Columns;
using Devart.Shell.Controls;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor.Interfaces;
using Devart.SytaTor;
using Devart.Shell.Common.Utils;
using System.Drawing;
using DevExpress.XtraGrid.Appearance;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Menu;
using DevExpress.Utils;
using Devart.Common;
using System.Linq;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;

namespace Devart.SytaTor.Compare
{
    public class CompareGridView : BaseCompareGridView
    {
        /// <summary>
        /// One brush is reused for every separator fill. Its color is re-read from the active
        /// look-and-feel before each use, so a skin change shows on the next paint.
        /// </summary>
        private SolidBrush separatorBrush;

        /// <summary>
        /// Set once at construction and never changed by this class.
        /// </summary>
        private ComparisonState comparisonState;

        public CompareGridView(ComparisonState gridComparisonState)
        {
            this.comparisonState = gridComparisonState;
            this.separatorBrush = new SolidBrush(LookAndFeelHelper.GetSystemColor(UserLookAndFeel.Default.ActiveLookAndFeel, SystemColors.Window));
            base.CustomDrawColumnHeader += this.OnCustomDrawColumnHeader;
        }

        public override void ColumnsCustomization(Point showPoint)
        {
            ICommand commandWrapper = base.FindAndUpdateCommand("DataCompareHideEmptyColumns");
            // The dialog is told to hide empty columns only when the command is both enabled and
            // checked.
            bool hideEmptyColumns = commandWrapper.Enabled && commandWrapper.Checked;
            (new global::UI.DataColumnCheckedListDlg(this, false, hideEmptyColumns, this.comparisonState)).ShowDialog();
        }

        protected override void Draw(GraphicsCache e)
        {
            base.Draw(e);
            // Separators are painted over the rows only when rows exist; with none, only the
            // header painting in OnCustomDrawColumnHeader applies.
            if (base.RowCount > 0)
            {
                this.DrawSeparators(e.PaintArgs.Graphics);
            }
        }

        protected void DrawSeparator(Graphics e, Rectangle col)
        {
            // The header bounds supply the horizontal position, while Y and height are replaced by
            // the rows area so the fill spans every row. One pixel comes off the width, as in
            // header painting, and nothing is filled if the width left after UpdateFixedRange is
            // not positive.
            col.Y = base.ViewInfo.ViewRects.Rows.Y;
            col.Height = base.ViewInfo.ViewRects.Rows.Height;
            col.Width--;
            col = base.ViewInfo.UpdateFixedRange(col);
            this.separatorBrush.Color = LookAndFeelHelper.GetSystemColor(UserLookAndFeel.Default.ActiveLookAndFeel, SystemColors.Window);
            if (col.Width > 0)
            {
                e.FillRectangle(this.separatorBrush, col);
            }
        }

        protected void DrawSeparators(Graphics e)
        {
            // Every column-header info is scanned on each paint, and only those with the marker
            // caption get a separator.
            foreach (GridColumnInfoArgs columnInfo in base.ViewInfo.ColumnsInfo)
            {
                if (columnInfo.Column != null && columnInfo.Column.Caption == "90bdf650-6bb8-425d-9e61-b5f89825b137")
                {
                    this.DrawSeparator(e, ((GraphicsInfoArgs)columnInfo).Bounds);
                }
            }
        }

        protected override bool CanViewDiff(GridColumn column)
        {
            // Diffs can be viewed only in Changed or SourceMissing grids, and only for a non-null,
            // non-fixed, named column that is not a separator.
            if (this.comparisonState != ComparisonState.Changed && this.comparisonState != ComparisonState.SourceMissing || column == null || column.Fixed != FixedStyle.None || string.IsNullOrEmpty(column.Name))
            {
                return false;
            }
            return column.Caption != "90bdf650-6bb8-425d-9e61-b5f89825b137";
        }

        private void OnCustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column != null && e.Column.Caption == "90bdf650-6bb8-425d-9e61-b5f89825b137")
            {
                // A separator header that allows a right border is first drawn normally and then
                // covered with the window color except its last pixel column. In both cases
                // Handled is set, so the default header drawing is skipped.
                if (e.Info.Info.AllowRightBorder)
                {
                    e.Painter.DrawObject(e.Info);
                    this.separatorBrush.Color = LookAndFeelHelper.GetSystemColor(UserLookAndFeel.Default.ActiveLookAndFeel, SystemColors.Window);
                    e.Graphics.FillRectangle(this.separatorBrush, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height);
                }
                e.Handled = true;
            }
        }

        private void OnCommandMenuItemClick(object sender, EventArgs e)
        {
            ICommand tag = (ICommand)((DXMenuItem)sender).Tag;
            ServiceManager.Commands.InvokeCommand(tag, this);
        }

        private void OnNavigateMenuItemClick(object sender, EventArgs e)
        {
            ICommand tag = (ICommand)((DXMenuItem)sender).Tag;
            ServiceManager.Commands.InvokeCommand(tag, this);
        }

        private void OnToggleMenuItemClick(object sender, EventArgs e)
        {
            ICommand tag = (ICommand)((DXMenuItem)sender).Tag;
            // Checked is flipped before the command is invoked, so its handler sees the new state;
            // OnCommandMenuItemClick leaves it as it is.
            tag.Checked = !tag.Checked;
            ServiceManager.Commands.InvokeCommand(tag, this);
        }

        protected override void AddGridViewRowsMenuItems(GridViewMenu menu, GridHitInfo hitInfo)
        {
            // Navigation items come before the base items, start their own group, and appear only
            // in grids that show differences.
            if (this.comparisonState == ComparisonState.Changed || this.comparisonState == ComparisonState.SourceMissing)
            {
                ICommand commandWrapper = base.FindAndUpdateCommand("NavigateNextDifference");
                DXMenuItem nextDifferenceItem = new DXMenuItem(commandWrapper.Text);
                nextDifferenceItem.Image = ServiceManager.Images.GetImage(commandWrapper.ImageId);
                nextDifferenceItem.BeginGroup = true;
                nextDifferenceItem.Tag = commandWrapper;
                nextDifferenceItem.Click += this.OnNavigateMenuItemClick;
                ((DXSubMenuItem)menu).Items.Add(nextDifferenceItem);
                commandWrapper = base.FindAndUpdateCommand("NavigatePreviousDifference");
                DXMenuItem previousDifferenceItem = new DXMenuItem(commandWrapper.Text);
                previousDifferenceItem.Image = ServiceManager.Images.GetImage(commandWrapper.ImageId);
                previousDifferenceItem.Tag = commandWrapper;
                previousDifferenceItem.Click += this.OnNavigateMenuItemClick;
                ((DXSubMenuItem)menu).Items.Add(previousDifferenceItem);
                commandWrapper = base.FindAndUpdateCommand("NavigateNextDifferenceInColumn");
                DXMenuItem nextDifferenceInColumnItem = new DXMenuItem(commandWrapper.Text);
                nextDifferenceInColumnItem.Image = ServiceManager.Images.GetImage(commandWrapper.ImageId);
                nextDifferenceInColumnItem.Tag = commandWrapper;
                nextDifferenceInColumnItem.Click += this.OnNavigateMenuItemClick;
                ((DXSubMenuItem)menu).Items.Add(nextDifferenceInColumnItem);
                commandWrapper = base.FindAndUpdateCommand("NavigatePreviousDifferenceInColumn");
                DXMenuItem previousDifferenceInColumnItem = new DXMenuItem(commandWrapper.Text);
                previousDifferenceInColumnItem.Image = ServiceManager.Images.GetImage(commandWrapper.ImageId);
                previousDifferenceInColumnItem.Tag = commandWrapper;
                previousDifferenceInColumnItem.Click += this.OnNavigateMenuItemClick;
                ((DXSubMenuItem)menu).Items.Add(previousDifferenceInColumnItem);
            }
            // Missing and Source grids get the hide-empty-columns check item instead, which also
            // starts a group.
            if (this.comparisonState == ComparisonState.Missing || this.comparisonState == ComparisonState.Source)
            {
                ICommand commandWrapper = base.FindAndUpdateCommand("DataCompareHideEmptyColumns");
                DXMenuCheckItem hideEmptyColumnsItem = new DXMenuCheckItem(commandWrapper.Text);
                hideEmptyColumnsItem.Checked = commandWrapper.Checked;
                hideEmptyColumnsItem.Image = ServiceManager.Images.GetImage(commandWrapper.ImageId);
                hideEmptyColumnsItem.BeginGroup = true;
                hideEmptyColumnsItem.Tag = commandWrapper;
                hideEmptyColumnsItem.Click += this.OnCommandMenuItemClick;
                ((DXSubMenuItem)menu).Items.Add(hideEmptyColumnsItem);
            }
            // The base items go between the state-specific items above and the hide-unmodified
            // item added below.
            base.AddGridViewRowsMenuItems(menu, hitInfo);
            if (this.comparisonState == ComparisonState.Changed || this.comparisonState == ComparisonState.SourceMissing)
            {
                ICommand commandWrapper = base.FindAndUpdateCommand("HideUnmodifiedColumns");
                DXMenuCheckItem hideUnmodifiedColumnsItem = new DXMenuCheckItem(commandWrapper.Text);
                hideUnmodifiedColumnsItem.Checked = commandWrapper.Checked;
                hideUnmodifiedColumnsItem.Image = ServiceManager.Images.GetImage(commandWrapper.ImageId);
                hideUnmodifiedColumnsItem.Tag = commandWrapper;
                hideUnmodifiedColumnsItem.Click += this.OnToggleMenuItemClick;
                ICommand lockKeyColumnsCommand = ServiceManager.Commands.FindCommand("LockKeyColumns", "DocumentCompare");
                // The item goes right after the menu item whose caption equals the LockKeyColumns
                // command text. If no item matches (IndexOf gives -1, also when the command is
                // null) or the match is first (0), it is appended at the end. For example, a match
                // at index 3 inserts the item at 4.
                int index = ((DXSubMenuItem)menu).Items.IndexOf((DXMenuItem x) => x.Caption.Equals(lockKeyColumnsCommand?.Text));
                int insertIndex = ((index > 0) ? (index + 1) : ((DXSubMenuItem)menu).Items.Count);
                ((DXSubMenuItem)menu).Items.Insert(insertIndex, hideUnmodifiedColumnsItem);
            }
        }

        public override void BestFitColumns()
        {
            bool minWidthApplied = false;
            // 50 passed through WinUtils.Scale; only one column in paired states is held to this
            // minimum.
            int minWidth = WinUtils.Scale(50);
            bool hasPairedColumns = this.comparisonState == ComparisonState.Changed || this.comparisonState == ComparisonState.SourceMissing || this.comparisonState == ComparisonState.Source || this.comparisonState == ComparisonState.Missing;
            for (int i = 0; i < this.Columns.Count - 1; i++)
            {
                GridColumn column = this.Columns[i];
                if (column.Caption != "90bdf650-6bb8-425d-9e61-b5f89825b137")
                {
                    // With rows present the width fits the content; with none it fits only the
                    // header.
                    column.Width = ((base.RowCount > 0) ? CalcColumnBestWidth(column) : column.GetHeaderBestWidth());
                    // Only the first column, in a paired state, that is neither a separator nor
                    // one of the two key fields is held to the minimum. minWidthApplied stops the
                    // check after that column, whether or not it was widened.
                    if (hasPairedColumns && !minWidthApplied && column.FieldName != "{5A187EF9-D2FB-4B56-863A-C23A24D086AA}" && column.FieldName != "{44BA8083-BA0C-42AA-98AD-7EB9EB0D97F8}")
                    {
                        if (column.Width < minWidth)
                        {
                            column.Width = minWidth;
                        }
                        minWidthApplied = true;
                    }
                }
                else
                {
                    // A separator is not sized itself. Its Tag must hold an array of at least two
                    // columns, and both are best-fitted by the same rule as ordinary columns.
                    GridColumn[] pairedColumns = (GridColumn[])column.Tag;
                    pairedColumns[0].Width = ((base.RowCount > 0) ? CalcColumnBestWidth(pairedColumns[0]) : pairedColumns[0].GetHeaderBestWidth());
                    pairedColumns[1].Width = ((base.RowCount > 0) ? CalcColumnBestWidth(pairedColumns[1]) : pairedColumns[1].GetHeaderBestWidth());
                }
            }
        }
    }
}
