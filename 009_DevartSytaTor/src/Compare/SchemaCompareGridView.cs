/*
 * Shows schema comparison results in a DevExpress grid: each row pairs a source and a target
 * object with a status, a sync operation and an Include check box, and the hidden Object column
 * holds the row's SchemaComparisonObject. OnPopulateColumns sets up the columns once the data
 * source creates them and subscribes to grid resizes. SetGroupMode regroups the rows, restores a
 * fixed column order and then calls BestFitColumns followed by CalcColumnsWidths. BestFitColumns
 * measures the type, status and owner columns into three width fields. CalcColumnsWidths reuses
 * those fields on every resize, column width change or group expand/collapse so the source columns
 * fill half the view. Cell painting goes from CustomDrawCell through OnCustomDrawCell to
 * DrawCellWithTextAndImage.
 */
using Devart.SytaTor.Interfaces;
using Devart.SytaTor.UI;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Devart.SytaTor.Compare
{
    public class SchemaCompareGridView : CheckColumnGridView
    {

        public SchemaCompareGridView()
        {
            // Placeholder widths used until BestFitColumns measures real ones; the owner columns
            // get zero width if widths are applied before the first measurement.
            this.ownerColumnWidth = 0;
            this.objectTypeColumnWidth = 50;
            this.statusColumnWidth = 60;
            this.imageSize = ServiceManager.Images.ImageSize;
            // -1 lets best-fit width calculation look at all rows rather than a sample.
            base.BestFitMaxRowCount = -1;
            base.OptionsView.ColumnAutoWidth = false;
            base.OptionsNavigation.AutoFocusNewRow = false;
            base.OptionsSelection.MultiSelect = true;
            base.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            base.OptionsBehavior.Editable = true;
            this.FocusRectStyle = DrawFocusRectStyle.None;
            // The handlers below cover cell painting, group captions, width upkeep when groups
            // open or close, and keyboard shortcuts.
            base.CustomDrawCell += this.SchemaCompareGridView_CustomDrawCell;
            base.CustomColumnDisplayText += this.SchemaCompareGridView_CustomColumnDisplayText;
            base.GroupRowCollapsed += this.SchemaCompareGridView_GroupRowExpandedOrCollapsed;
            base.GroupRowExpanded += this.SchemaCompareGridView_GroupRowExpandedOrCollapsed;
            base.KeyDown += this.SchemaCompareGridView_KeyDown;
        }

        /// <summary>
        /// Groups by a single column, or removes grouping when colName is empty, and replaces
        /// whatever column was grouped before. A repeated call with the currently grouped field
        /// returns at once without touching layout.
        /// </summary>
        public void SetGroupMode(string colName)
        {
            string text = ((GroupedColumns.Count > 0) ? GroupedColumns[0].FieldName : string.Empty);
            if (colName == text)
            {
                return;
            }
            // Batching the group changes in BeginSort/EndSort regroups the data once instead of
            // once per property set.
            base.BeginSort();
            try
            {
                // The new column is grouped first and the old one ungrouped afterwards; the old
                // one also loses its sort index so it doesn't keep sorting the rows. For example,
                // switching from Status to ObjectType sets ObjectType.GroupIndex = 0, then
                // Status.GroupIndex = -1 and Status.SortIndex = -1.
                if (colName.Length > 0)
                {
                    this.Columns[colName].GroupIndex = 0;
                }
                if (text.Length > 0)
                {
                    this.Columns[text].GroupIndex = -1;
                    this.Columns[text].SortIndex = -1;
                }
            }
            finally
            {
                base.EndSort();
            }
            // Regrouping can change visible positions, so the fixed order is reapplied: type,
            // status, source owner, source object, include, operation, target object, target
            // owner. Owner columns get a position only if already visible, because giving a hidden
            // column a visible index would show it.
            this.BeginUpdate();
            try
            {
                this.Columns[ColObjectType].VisibleIndex = 0;
                this.Columns[ColStatus].VisibleIndex = 1;
                if (this.Columns[ColSourceOwner].Visible)
                {
                    this.Columns[ColSourceOwner].VisibleIndex = 2;
                }
                this.Columns[ColSourceObject].VisibleIndex = 3;
                this.Columns[ColInclude].VisibleIndex = 4;
                this.Columns[ColOperation].VisibleIndex = 5;
                this.Columns[ColTargetObject].VisibleIndex = 6;
                if (this.Columns[ColTargetOwner].Visible)
                {
                    this.Columns[ColTargetOwner].VisibleIndex = 7;
                }
            }
            finally
            {
                base.EndUpdate();
            }
            this.ExpandAllGroups();
            // Grouped by status with no active filter, the Identical group is collapsed unless it
            // holds every data row. Group row handles are negative, so the loop walks -N to -1,
            // where N is the number of ComparisonState names; with 4 states it checks handles -4,
            // -3, -2 and -1.
            if (colName == ColStatus && string.IsNullOrEmpty(base.ActiveFilterString))
            {
                for (int i = -Enum.GetNames(typeof(ComparisonState)).Length; i < 0; i++)
                {
                    if ((string)this.GetGroupRowValue(i) == GlossaryRes.Identical && GetRowExpanded(i) && GetChildRowCount(i) != DataRowCount)
                    {
                        SetRowExpanded(i, expanded: false);
                    }
                }
            }
            // Widths are measured again for the new grouping and then the source/target split is
            // recomputed from them.
            BestFitColumns();
            CalcColumnsWidths();
        }

        /// <summary>
        /// Measures only the type, status and owner columns and stores the results for
        /// SetColumnsWidths; other columns are not fitted here. FixedWidth is cleared before
        /// measuring and set again afterwards. Both owner columns share one width: the larger of
        /// the two best widths, capped at Scale(150). For example, 120 and 200 give 200, which the
        /// cap cuts down to the scaled 150.
        /// </summary>
        public override void BestFitColumns()
        {
            GridColumn column = this.Columns[ColObjectType];
            GridColumn column2 = this.Columns[ColStatus];
            GridColumn column3 = this.Columns[ColSourceOwner];
            GridColumn column4 = this.Columns[ColTargetOwner];
            column3.OptionsColumn.FixedWidth = (column4.OptionsColumn.FixedWidth = (column.OptionsColumn.FixedWidth = (column2.OptionsColumn.FixedWidth = false)));
            this.objectTypeColumnWidth = base.CalcColumnBestWidth(column);
            this.statusColumnWidth = base.CalcColumnBestWidth(column2);
            int num = base.CalcColumnBestWidth(column3);
            int num2 = base.CalcColumnBestWidth(column4);
            this.ownerColumnWidth = Math.Max(num, num2);
            this.ownerColumnWidth = Math.Min(this.ownerColumnWidth, WinUtils.Scale(150));
            column.OptionsColumn.FixedWidth = (column2.OptionsColumn.FixedWidth = true);
            column3.OptionsColumn.FixedWidth = (column4.OptionsColumn.FixedWidth = true);
        }

        /// <summary>
        /// Vertical scrolling is reset to the top before the groups collapse.
        /// </summary>
        public override void CollapseAllGroups()
        {
            Scroller.OnVScroll(0);
            base.CollapseAllGroups();
        }

        /// <summary>
        /// Any column width change re-applies the computed layout, so the fixed columns return to
        /// their stored widths.
        /// </summary>
        protected override void OnColumnWidthChanged(GridColumn column)
        {
            base.OnColumnWidthChanged(column);
            CalcColumnsWidths();
        }

        /// <summary>
        /// Configures columns after the grid creates them from the data source; with no columns (no
        /// data bound yet) nothing is changed.
        /// </summary>
        protected override void OnPopulateColumns()
        {
            base.OnPopulateColumns();
            if (Columns.Count == 0)
            {
                return;
            }
            // Include is the check-box column: no caption, fixed width and hidden from the
            // customization form, with its meaning given by a tooltip.
            this.Columns[ColInclude].AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.Columns[ColInclude].OptionsColumn.ShowCaption = false;
            this.Columns[ColInclude].OptionsColumn.AllowSize = false;
            this.Columns[ColInclude].OptionsColumn.FixedWidth = true;
            this.Columns[ColInclude].ToolTip = CompareSR.SchemaComparison_ColumnIncludeToolTip;
            this.Columns[ColInclude].OptionsColumn.ShowInCustomizationForm = false;
            this.Columns[ColStatus].OptionsColumn.AllowSize = false;
            this.Columns[ColStatus].OptionsColumn.AllowFocus = false;
            this.Columns[ColStatus].OptionsColumn.FixedWidth = true;
            this.Columns[ColStatus].Name = CompareSR.Status;
            this.Columns[ColStatus].Caption = CompareSR.Status;
            // Custom sort mode hands Status ordering to a custom comparison instead of comparing
            // display text.
            this.Columns[ColStatus].SortMode = ColumnSortMode.Custom;
            this.Columns[ColStatus].SortOrder = ColumnSortOrder.Ascending;
            this.Columns[ColSourceObject].Name = CompareSR.ComparisonSource;
            this.Columns[ColSourceObject].Caption = CompareSR.ComparisonSource;
            this.Columns[ColSourceObject].OptionsColumn.AllowSize = false;
            this.Columns[ColSourceObject].OptionsColumn.AllowFocus = false;
            this.Columns[ColSourceObject].OptionsColumn.FixedWidth = true;
            // Source columns are right-aligned so source text sits next to the central Include
            // column, mirroring the left-aligned target side.
            this.Columns[ColSourceObject].AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
            this.Columns[ColSourceObject].FilterMode = ColumnFilterMode.DisplayText;
            this.Columns[ColSourceObject].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            this.Columns[ColSourceOwner].Name = CompareSR.SourceOwner;
            this.Columns[ColSourceOwner].Caption = CompareSR.SourceOwner;
            this.Columns[ColSourceOwner].OptionsColumn.AllowSize = false;
            this.Columns[ColSourceOwner].OptionsColumn.AllowFocus = false;
            this.Columns[ColSourceOwner].OptionsColumn.FixedWidth = true;
            this.Columns[ColSourceOwner].AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
            this.Columns[ColSourceOwner].FilterMode = ColumnFilterMode.DisplayText;
            this.Columns[ColSourceOwner].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            this.Columns[ColOperation].OptionsColumn.AllowSize = false;
            this.Columns[ColOperation].OptionsColumn.FixedWidth = true;
            this.Columns[ColOperation].OptionsColumn.ShowInCustomizationForm = false;
            this.Columns[ColOperation].Name = GlossaryRes.Operation;
            this.Columns[ColOperation].Caption = GlossaryRes.Operation;
            this.Columns[ColOperation].ToolTip = CompareSR.SchemaComparison_ColumnOperationToolTip;
            this.Columns[ColOperation].SortMode = ColumnSortMode.Custom;
            this.Columns[ColTargetObject].Name = CompareSR.ComparisonTarget;
            this.Columns[ColTargetObject].Caption = CompareSR.ComparisonTarget;
            this.Columns[ColTargetObject].OptionsColumn.AllowSize = false;
            this.Columns[ColTargetObject].OptionsColumn.AllowFocus = false;
            this.Columns[ColTargetObject].OptionsColumn.FixedWidth = true;
            this.Columns[ColTargetObject].FilterMode = ColumnFilterMode.DisplayText;
            this.Columns[ColTargetOwner].Name = CompareSR.TargetOwner;
            this.Columns[ColTargetOwner].Caption = CompareSR.TargetOwner;
            this.Columns[ColTargetOwner].OptionsColumn.AllowSize = false;
            this.Columns[ColTargetOwner].OptionsColumn.AllowFocus = false;
            this.Columns[ColTargetOwner].OptionsColumn.FixedWidth = true;
            this.Columns[ColTargetOwner].FilterMode = ColumnFilterMode.DisplayText;
            // ObjectType is hidden by default and used as a grouping key; its type icon is drawn
            // in OnCustomDrawCell.
            this.Columns[ColObjectType].Visible = false;
            this.Columns[ColObjectType].OptionsColumn.AllowSize = false;
            this.Columns[ColObjectType].OptionsColumn.AllowFocus = false;
            this.Columns[ColObjectType].OptionsColumn.FixedWidth = true;
            this.Columns[ColObjectType].OptionsColumn.ShowInCustomizationForm = false;
            this.Columns[ColObjectType].Caption = GlossaryRes.Type;
            this.Columns[ColObjectType].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            this.Columns[ColObjectType].AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
            this.Columns[ColObjectType].SortMode = ColumnSortMode.Custom;
            // UpdateOperation and Object are data-only columns; Object supplies the
            // SchemaComparisonObject read when drawing cells and building group captions.
            this.Columns[ColUpdateOperation].Visible = false;
            this.Columns[ColUpdateOperation].OptionsColumn.ShowInCustomizationForm = false;
            this.Columns[ColUpdateOperation].Caption = ColUpdateOperation;
            this.Columns[ColObject].Visible = false;
            this.Columns[ColObject].OptionsColumn.ShowInCustomizationForm = false;
            // Every column is made read-only, fixed in place and sortable; the lines after this
            // loop then reopen editing for Include and Operation only.
            foreach (GridColumn obj in Columns)
            {
                obj.OptionsColumn.AllowEdit = false;
                obj.OptionsColumn.AllowMove = false;
                obj.OptionsColumn.AllowSort = DefaultBoolean.True;
            }
            this.Columns[ColInclude].OptionsColumn.AllowSort = DefaultBoolean.False;
            this.Columns[ColInclude].OptionsColumn.AllowEdit = true;
            this.Columns[ColOperation].OptionsColumn.AllowEdit = true;
            // The base view marks the target object column as its auto-fill column, and registers
            // Include for per-row and per-group check boxes.
            AutoFillColumn = this.Columns[ColTargetObject];
            AddCheckColumn(this.Columns[ColInclude]);
            AddGroupCheckColumn(this.Columns[ColInclude]);
            // Unsubscribing first keeps a single handler when columns are populated more than
            // once.
            this.GridControl.SizeChanged -= GridControl_SizeChanged;
            this.GridControl.SizeChanged += GridControl_SizeChanged;
        }

        /// <summary>
        /// Paints background, optional icon and text by hand. Padding starts at Scale(4); with an
        /// image it grows by the image width. With a 16-pixel image and 4 padding, a near-aligned
        /// cell puts the icon at the left edge and shifts the text 20 right; a far-aligned cell
        /// puts the icon 18 from the right edge and keeps the text rectangle at the left edge, 20
        /// narrower.
        /// </summary>
        protected void DrawCellWithTextAndImage(RowCellCustomDrawEventArgs e, bool isDisabled)
        {
            e.Cache.FillRectangle(e.Appearance.GetBackBrush(e.Cache), e.Bounds);
            Image image = e.Appearance.Image;
            int num = WinUtils.Scale(4);
            if (image != null)
            {
                Rectangle rect = new Rectangle(e.Bounds.Location, imageSize);
                // Centers the icon vertically in the cell.
                rect.Offset(0, (e.Bounds.Height - imageSize.Height) / 2);
                if (e.Appearance.TextOptions.HAlignment == HorzAlignment.Far)
                {
                    rect.Offset(e.Bounds.Width - (imageSize.Width + num / 2), 0);
                }
                UiUtils.DrawImage(e.Graphics, image, rect, isDisabled);
                num += imageSize.Width;
            }
            Rectangle rectangle = new Rectangle(e.Bounds.Location, e.Bounds.Size);
            // Only near or default alignment moves the text start; other alignments keep the left
            // edge and only lose width, keeping text clear of a right-side icon.
            if (e.Appearance.TextOptions.HAlignment == HorzAlignment.Near || e.Appearance.TextOptions.HAlignment == HorzAlignment.Default)
            {
                rectangle.Offset(num, 0);
            }
            rectangle.Width -= num;
            StringFormat stringFormat = e.Appearance.GetStringFormat();
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            // When the find panel has matches for this cell, the matched ranges are drawn with the
            // search highlight colors; otherwise the text is drawn plainly.
            if (e.Cell is GridCellInfo gridCellInfo && gridCellInfo.ViewInfo.MatchedRanges != null)
            {
                DevExpress.Utils.AppearanceDefault highlightSearchAppearance = LookAndFeelHelper.GetHighlightSearchAppearance(this.LookAndFeel, !gridCellInfo.ViewInfo.UseHighlightSearchAppearance);
                e.Cache.Paint.DrawMultiColorString(e.Cache, rectangle, e.DisplayText, gridCellInfo.ViewInfo.MatchedRanges, e.Appearance, stringFormat, highlightSearchAppearance.ForeColor, highlightSearchAppearance.BackColor, false);
            }
            else
            {
                e.Appearance.DrawString(e.Cache, e.DisplayText, rectangle, stringFormat);
            }
        }

        /// <summary>
        /// Rows whose object is Identical and set to Skip are drawn as disabled: grayed text unless
        /// the row is selected, and a disabled-style icon. The column branches below test different
        /// field names, so at most one of them paints a given cell.
        /// </summary>
        protected virtual void OnCustomDrawCell(RowCellCustomDrawEventArgs e)
        {
            SchemaComparisonObject schemaComparisonObject = (SchemaComparisonObject)GetDataRow(e.RowHandle)[ColObject];
            bool flag = false;
            if (schemaComparisonObject.State == ComparisonState.Identical && schemaComparisonObject.Operation == SyncActions.Skip)
            {
                flag = true;
            }
            if (flag && !IsRowSelected(e.RowHandle))
            {
                e.Appearance.ForeColor = ServiceManager.VisualStyle.GetColor(SkinColors.DisabledColor);
            }
            // An empty cell, such as an object missing on one side, is filled with a diagonal
            // hatch in the text color at alpha 30 over the background.
            if (string.IsNullOrEmpty(e.DisplayText))
            {
                using (HatchBrush brush = new HatchBrush(HatchStyle.LightDownwardDiagonal, Color.FromArgb(30, e.Appearance.GetForeColor()), e.Appearance.GetBackColor()))
                {
                    e.Cache.FillRectangle(brush, e.Bounds);
                }
                return;
            }
            // Object name cells get a type icon only while rows are grouped by ObjectType.
            if (e.Column.FieldName == ColSourceObject || e.Column.FieldName == ColTargetObject)
            {
                string text = ((GroupedColumns.Count > 0) ? GroupedColumns[0].FieldName : string.Empty);
                if (text == ColObjectType)
                {
                    e.Appearance.Image = ServiceManager.Images.GetImage(SytaTorUtils.GetImageByType(SchemaComparisonControl.GetObjectType(schemaComparisonObject)), SkinColors.ForegroundColor);
                }
                DrawCellWithTextAndImage(e, flag);
                e.Handled = true;
            }
            if (e.Column.FieldName == ColObjectType)
            {
                e.Appearance.Image = ServiceManager.Images.GetImage(SytaTorUtils.GetImageByType(SchemaComparisonControl.GetObjectType(schemaComparisonObject)), SkinColors.ForegroundColor);
                DrawCellWithTextAndImage(e, flag);
                e.Handled = true;
            }
            // Operation cells show an icon and the operation's display name in place of the stored
            // value.
            if (e.Column.FieldName == ColOperation)
            {
                e.Appearance.Image = ServiceManager.Images.GetImageAt(SchemaComparisonControl.GetOperationImageIndex(schemaComparisonObject.Operation));
                e.DisplayText = CompareUtils.GetOperationName(schemaComparisonObject.Operation);
                DrawCellWithTextAndImage(e, flag);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sizes the fixed columns and makes the source side (type, status, source owner, source
        /// object and half of Include) fill half the view width. The grouped column is left out of
        /// the subtraction. For example, with bounds 1000, panel left 20, type 50, status 60 and
        /// include 26, ungrouped: half = 490 and source object = 490 - 50 - 60 - 13 = 367; a
        /// visible owner column of 100 cuts it to 267.
        /// </summary>
        private void SetColumnsWidths(int objectTypeWidth, int ownerWidth, int statusWidth)
        {
            int halfWidth = (ViewInfo.ViewRects.Bounds.Width - ViewInfo.ViewRects.ColumnPanelLeft) / 2;
            string groupedField = ((GroupedColumns.Count > 0) ? GroupedColumns[0].FieldName : string.Empty);
            int includeWidth = WinUtils.Scale(26);
            int operationWidth = WinUtils.Scale(80);
            this.Columns[ColSourceOwner].Width = ownerWidth;
            this.Columns[ColTargetOwner].Width = ownerWidth;
            this.Columns[ColInclude].Width = includeWidth;
            this.Columns[ColObjectType].Width = objectTypeWidth;
            this.Columns[ColOperation].Width = operationWidth;
            this.Columns[ColStatus].Width = statusWidth;
            if (groupedField == ColStatus)
            {
                this.Columns[ColSourceObject].Width = halfWidth - objectTypeWidth - includeWidth / 2;
            }
            else if (groupedField == ColObjectType)
            {
                this.Columns[ColSourceObject].Width = halfWidth - statusWidth - includeWidth / 2;
            }
            else
            {
                this.Columns[ColSourceObject].Width = halfWidth - objectTypeWidth - statusWidth - includeWidth / 2;
            }
            if (this.Columns[ColSourceOwner].Visible)
            {
                this.Columns[ColSourceObject].Width -= ownerWidth;
            }
        }

        /// <summary>
        /// Applies the widths stored by BestFitColumns; it works from the last measurement and
        /// measures nothing itself.
        /// </summary>
        public void CalcColumnsWidths()
        {
            SetColumnsWidths(this.objectTypeColumnWidth, this.ownerColumnWidth, this.statusColumnWidth);
        }

        /// <summary>
        /// Re-applies the width split whenever a group row is expanded or collapsed.
        /// </summary>
        private void SchemaCompareGridView_GroupRowExpandedOrCollapsed(object sender, RowEventArgs e)
        {
            CalcColumnsWidths();
        }

        private void GridControl_SizeChanged(object sender, EventArgs e)
        {
            CalcColumnsWidths();
        }

        /// <summary>
        /// Rewrites group row captions only; data cells keep their text. The Equal group shows its
        /// name and child count. Other groups count the children that are included and not skipped:
        /// a group of 5 with 3 such rows shows 3 of 5. The group value goes through a resource
        /// lookup and is made plural except for "Database".
        /// </summary>
        private void SchemaCompareGridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (!e.IsForGroupRow)
            {
                return;
            }
            int childRowCount = GetChildRowCount(e.GroupRowHandle);
            int num = 0;
            string text = (string)e.Value;
            if (string.Compare(text, GlossaryRes.Equal) == 0)
            {
                e.DisplayText = string.Format(CompareSR.ComparisonViewIdenticalColumnTextFormat, text, childRowCount);
                return;
            }
            for (int i = 0; i < childRowCount; i++)
            {
                DataRow dataRow = GetDataRow(GetChildRowHandle(e.GroupRowHandle, i));
                // Child rows without a SchemaComparisonObject are left out of the count but still
                // included in the total.
                if (!(dataRow[ColObject] is SchemaComparisonObject schemaComparisonObject))
                {
                    continue;
                }
                if (schemaComparisonObject.IncludeInScript && schemaComparisonObject.Operation != SyncActions.Skip)
                {
                    num++;
                }
            }
            bool makePlural = text != "Database";
            e.DisplayText = string.Format(CompareSR.ComparisonViewColumnTextFormat, SytaTorUtils.GetStringResourceByType(text, makePlural), num, childRowCount);
        }

        /// <summary>
        /// Cells with no column or an invalid row handle get the grid's default drawing.
        /// </summary>
        private void SchemaCompareGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column != null)
            {
                int rowHandle = e.RowHandle;
                if (IsValidRowHandle(rowHandle))
                {
                    OnCustomDrawCell(e);
                }
            }
        }

        /// <summary>
        /// Space on a group row toggles that group's Include check box. On data rows, Space moves
        /// focus to Include and Alt+Down to Operation, and each opens that column's editor. Group
        /// rows stop at the data-row check.
        /// </summary>
        private void SchemaCompareGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (IsGroupRow(FocusedRowHandle) && e.KeyCode == Keys.Space && GroupCheckColumns.TryGetValue(this.Columns[ColInclude], out Dictionary<int, BaseCheckController> dictionary) && dictionary.TryGetValue(FocusedRowHandle, out BaseCheckController baseCheckController))
            {
                baseCheckController.Toggle();
            }
            if (!IsValidRowHandle(FocusedRowHandle) || !IsDataRow(FocusedRowHandle))
            {
                return;
            }
            if (e.KeyCode == Keys.Space)
            {
                FocusedColumn = this.Columns[ColInclude];
                ShowEditorByKey(e);
            }
            else if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Down)
            {
                FocusedColumn = this.Columns[ColOperation];
                ShowEditorByKey(e);
            }
        }

        /// <summary>
        /// Field names of the bound data columns, used as keys into Columns throughout.
        /// </summary>
        public const string ColInclude = "Include";

        public const string ColStatus = "Status";

        public const string ColSourceObject = "SourceObject";

        public const string ColSourceOwner = "SourceOwner";

        public const string ColOperation = "Operation";

        public const string ColTargetObject = "TargetObject";

        public const string ColTargetOwner = "TargetOwner";

        public const string ColUpdateOperation = "UpdateOperation";

        public const string ColObject = "Object";

        public const string ColObjectType = "ObjectType";

        /// <summary>
        /// Best-fit results from BestFitColumns, read by CalcColumnsWidths; ownerColumnWidth covers
        /// both owner columns.
        /// </summary>
        private int ownerColumnWidth;

        private int objectTypeColumnWidth;

        private int statusColumnWidth;

        /// <summary>
        /// Icon size from the image service, used to place icons in DrawCellWithTextAndImage.
        /// </summary>
        private Size imageSize;
    }
}
