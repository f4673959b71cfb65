/*
 * Shows the results of a data comparison in an XtraGrid view, one row per compared object pair,
 * with source and target names, owners, a filter marker, per-kind record counters and include
 * check boxes. OnPopulateColumns configures the generated columns, registers the check columns and
 * hooks control resizing. BestFitColumns measures the owner columns into targetOwnerWidthDP, which
 * AdjustColumnWidths later reads to lay out every width so that the two name columns take the
 * remaining space. Layout is redone on resize, on column width changes, on group expand or
 * collapse, and after grouping by status. OnCustomDrawCell grays equal rows and zero counters and
 * draws type icons with filter-text highlighting. The public static DrawNameColumnCell and
 * GetNameColumnText render a combined "source with target" name.
 */
using System.Text;
using Devart.SytaTor.Compare.Data.Synchronization;
using Devart.SytaTor.Resources;
using Devart.SytaTor.UI;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Data;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using System.Drawing.Text;
using System.Windows.Forms;
using System;


namespace Devart.SytaTor.Compare
{
    public class DataCompareGridView : CheckColumnGridView
    {
        /// <summary>
        /// Field names of the data source columns; every Columns[...] lookup in this class uses
        /// them, so they must match the bound data.
        /// </summary>
        public const string ColObject = "Object";
        public const string ColSourceObject = "SourceObject";
        public const string ColSourceOwner = "SourceOwner";
        public const string ColTargetObject = "TargetObject";
        public const string ColTargetOwner = "TargetOwner";
        public const string ColStatus = "Status";
        public const string ColFilter = "Filter";
        public const string ColDifferent = "Different";
        public const string ColAll = "All";
        public const string ColSource = "InSource";
        public const string ColTarget = "InTarget";
        public const string ColFilterDifferent = "FilterDifferent";
        public const string ColFilterSource = "FilterInSource";
        public const string ColFilterTarget = "FilterInTarget";
        public const string ColEqual = "Equal";
        public const string ColConflict = "Conflict";
        public const string ColPrefix = "col";
        public const string ColValidityCache = "colValidityCache";

        /// <summary>
        /// Field name of the include check column; it is also exposed as IncludeName and used for
        /// its width and check registration.
        /// </summary>
        private const string CheckColumnId = "{5A187EF9-D2FB-4B56-863A-C23A24D086AA}";

        // The names the comparison control gives the same columns: the include check column is the one keyed by
        // CheckColumnId; the counters are the Col* columns.
        public const string IncludeName = CheckColumnId;
        public const string AllName = ColEqual;
        public const string DifferentName = ColDifferent;
        public const string OnlySourceName = ColSource;
        public const string OnlyTargetName = ColTarget;
        public const string ConflictName = ColConflict;
        public const string FilterName = ColFilter;
        public const string SourceObjectName = ColSourceObject;
        public const string TargetObjectName = ColTargetObject;

        /// <summary>
        /// Shared options used for short object names: GetObjectName passes them when full names
        /// are not requested, so the schema name prefix is left out.
        /// </summary>
        private static readonly DataSynchronizationOptionGroup optGroup = new DataSynchronizationOptionGroup
        {
            UseSchemaNamePrefix = false
        };

        /// <summary>
        /// Image index of the filter-applied glyph, resolved once in the constructor; it is used
        /// for the Filter column header and for filtered rows' cells.
        /// </summary>
        private readonly int groupImageIndex;
        /// <summary>
        /// Owner column width from the last BestFitColumns, capped at 150 and not yet DPI-scaled;
        /// it stays 0 until BestFitColumns runs.
        /// </summary>
        private int targetOwnerWidthDP;
        /// <summary>
        /// Unscaled pixel gap used by the static name-cell drawing between icons and text.
        /// </summary>
        private static readonly int offset = 4;
        /// <summary>
        /// Captured once for all instances; DrawCellWithTextAndImage uses it instead of the actual
        /// image's size.
        /// </summary>
        private static Size imageSize = ServiceManager.Images.ImageSize;

        public DataCompareGridView()
        {

            // Minimum widths in unscaled units; AdjustColumnWidths scales them with ScaleDPI
            // before applying them.
            textControlIdentMinDP = 28;
            filterControlIdentMinDP = 28;
            minColWidthDP = 130;

            // A negative limit lets best-fit measurement consider all rows rather than a sample.
            BestFitMaxRowCount = -1;

            groupImageIndex = ServiceManager.Images.GetImageIndex(ImageResources.Shell_Filter_Applied, SkinColors.Text);

            // Group rows show the group image, then the group value ({1}) and the group summary
            // ({2}), which OnPopulateColumns formats as "(count)".
            GroupFormat = "[#image] {1} {2}";
            this.OptionsView.ColumnAutoWidth = false;
            this.OptionsSelection.MultiSelect = true;
            this.OptionsSelection.EnableAppearanceFocusedCell = true;
            this.FocusRectStyle = DrawFocusRectStyle.RowFocus;

            // Only this handler paints cells; the group handlers below re-layout because expanding
            // or collapsing can show or hide the vertical scrollbar, and that changes the
            // available width.
            CustomDrawCell += OnCustomDrawCell;
            GroupRowCollapsed += GroupExpandChanged;
            GroupRowExpanded += GroupExpandChanged;
        }

        private void GroupExpandChanged(object sender, DevExpress.XtraGrid.Views.Base.RowEventArgs e)
        {
            AdjustColumnWidths();
        }

        private readonly int textControlIdentMinDP;
        private readonly int filterControlIdentMinDP;
        private readonly int minColWidthDP;

        public bool NeedGenerateObjectsFullName { get; set; }

        /// <summary>
        /// Draws the type icon and the first name, then optionally a gray "with" label, the target
        /// icon and the target name, and finally a filter image at the right edge. Text matching
        /// the active filter is highlighted, and the default painting is suppressed.
        /// </summary>
        public static void DrawNameColumnCell(DataComparisonObject dco, RowCellCustomDrawEventArgs e, bool isFullName, bool isDisabled = false)
        {
            // The focus rectangle is drawn only on the exact focused cell, and it is inflated by
            // one pixel vertically so it is not clipped by the row borders.
            bool isFocusedCell = e.RowHandle == e.Column.View.FocusedRowHandle && e.Column == e.Column.View.FocusedColumn;
            Image filteredImage = dco.IsSourceFiltered || dco.IsTargetFiltered ? ServiceManager.Images.GetImage(1700, SkinColors.Text) : null;
            string filterString = GetTextFilterFromColumn(e.Column.View.ActiveFilterString);

            Rectangle bounds = e.Bounds;
            e.Appearance.DrawBackground(e.Cache, bounds);

            if (isFocusedCell)
            {
                Rectangle rect = e.Bounds;
                rect.Inflate(0, 1);
                e.Cache.Paint.DrawFocusRectangle(e.Graphics, rect, e.Appearance.GetForeColor(), e.Appearance.GetBackColor());
            }


            string sourceName = GetObjectName(dco, true, isFullName);
            string targetName = GetObjectName(dco, false, isFullName);

            Image image = ServiceManager.Images.GetImage(SytaTorUtils.GetImageByType(dco.Source.ObjectType), SkinColors.Text);
            // With custom mapping or short names, the first name is the source name; otherwise the
            // comparison object's own Name is used.
            string firstName = dco.CustomMapped || !isFullName ? sourceName : dco.Name;
            bool hasSecondName = dco.CustomMapped && !string.Equals(sourceName, targetName);

            // A pair of different object types always shows both names, even when the names match
            // and the pair is not custom mapped.
            if (!hasSecondName && !IsSameType(dco))
            {
                firstName = sourceName;
                hasSecondName = true;
            }

            // The icon is centred vertically. The text area starts after the icon plus one offset
            // and loses two offsets of width, plus room for the filter image when one is shown.
            var imageRect = new Rectangle(bounds.Left + offset / 2, bounds.Top + Math.Abs(bounds.Bottom - bounds.Top - image.Height) / 2, image.Width, image.Height);
            UiUtils.DrawImage(e.Graphics, image, imageRect, isDisabled);
            var textRect = new Rectangle(bounds.Left + image.Width + offset, bounds.Top, bounds.Width - image.Width - offset * 2, bounds.Height);
            if (filteredImage != null)
            {
                textRect.Width -= filteredImage.Width + offset;
            }

            var sft = new StringFormat
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap
            };

            SizeF firstSize = e.Cache.CalcTextSize(firstName, e.Appearance.Font, sft, e.Bounds.Width);
            // The first name takes its measured width, clipped to the text area; lastWidthOffset
            // then accumulates the space used before the target name.
            var firstRect = new Rectangle(textRect.Left, textRect.Top, Math.Min(firstSize.ToSize().Width, textRect.Width), textRect.Height);
            int lastWidthOffset = firstRect.Width;

            if (string.IsNullOrEmpty(filterString))
            {
                e.Appearance.DrawString(e.Cache, firstName, firstRect, sft);
            }
            else
            {
                FilterControlUtils.DrawColorEntrances(firstName, filterString, e, firstRect, sft, true, false, true);
            }

            if (hasSecondName)
            {
                string withName = CompareSR.With;
                SizeF withSize = e.Cache.CalcTextSize(withName, e.Appearance.Font, sft, e.Bounds.Width);
                var withRect = new Rectangle(textRect.Left + firstRect.Width + offset, textRect.Top, Math.Min(textRect.Width - firstRect.Width, withSize.ToSize().Width), textRect.Height);
                int withRight = withRect.Right;
                lastWidthOffset += withRect.Width;

                Color color = ServiceManager.VisualStyle.GetColor(SkinColors.GrayText);
                // The label is gray unless the grid reports the cell as focused, in which case it
                // keeps the cell's fore colour so it stays readable on the focus background.
                if (e.Cell is GridCellInfo gridCell && (gridCell.State & GridRowCellState.Focused) != 0)
                {
                    color = e.Appearance.ForeColor;
                }

                e.Appearance.DrawString(e.Cache, withName, withRect, e.Cache.GetSolidBrush(color), sft);

                // The target icon and name are drawn only if the icon fits after the label.
                // Example: with textRect.Right 300, withRight 290 and a 16-pixel icon, 306 is not
                // below 300, so only the first name and "with" appear.
                if (withRight + image.Width < textRect.Right)
                {
                    Image image2 = ServiceManager.Images.GetImage(SytaTorUtils.GetImageByType(dco.Target.ObjectType), SkinColors.Text);
                    imageRect = new Rectangle(withRight + offset, firstRect.Top + Math.Abs(firstRect.Bottom - firstRect.Top - image.Height) / 2, image2.Width, image2.Height);
                    UiUtils.DrawImage(e.Graphics, image2, imageRect, isDisabled);
                    // The target name's width is what remains after the icon, two offsets and the
                    // widths of the first name and the label; ellipsis trimming cuts any overflow.
                    var secondRect = new Rectangle(withRight + image2.Width + offset * 2, firstRect.Top, textRect.Width - image.Width - offset * 2 - lastWidthOffset, firstRect.Height);

                    if (string.IsNullOrEmpty(filterString))
                    {
                        e.Appearance.DrawString(e.Cache, targetName, secondRect, sft);
                    }
                    else
                    {
                        FilterControlUtils.DrawColorEntrances(targetName, filterString, e, secondRect, sft, true, false, true);
                    }
                }
            }

            if (filteredImage != null)
            {
                // The filter image sits just past textRect's right edge, in the space reserved for
                // it above.
                imageRect = new Rectangle(textRect.Right + offset / 2, textRect.Top + Math.Abs(textRect.Bottom - textRect.Top - filteredImage.Height) / 2, filteredImage.Width, filteredImage.Height);
                UiUtils.DrawImage(e.Graphics, filteredImage, imageRect, isDisabled);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Builds the plain-text counterpart of DrawNameColumnCell as "first", or as "first" +
        /// CompareSR.With + "target". Unlike the drawing, it chooses the two-name form when
        /// dco.Name already contains the "with" text, and it never compares object types.
        /// </summary>
        public static string GetNameColumnText(DataComparisonObject dco, bool isFullName)
        {
            var sb = new StringBuilder();

            string sourceName = GetObjectName(dco, true, isFullName);
            string targetName = GetObjectName(dco, false, isFullName);

            string firstName = dco.CustomMapped || !isFullName ? sourceName : dco.Name;
            bool hasSecondName = dco.CustomMapped;

            if (!hasSecondName && firstName.Contains(CompareSR.With))
            {
                firstName = sourceName;
                hasSecondName = true;
            }

            // With short names, identical source and target names collapse to one name, even for a
            // custom mapping.
            if (!isFullName && string.Equals(sourceName, targetName))
            {
                hasSecondName = false;
            }

            sb.Append(firstName);

            if (hasSecondName)
            {
                sb.Append(CompareSR.With);
                sb.Append(targetName);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Measures the source and target owner columns and keeps the wider one, capped at 150, as
        /// the owner width for the next layout. FixedWidth is cleared so measuring is not
        /// constrained. For example, 90 and 180 give 150.
        /// </summary>
        public override void BestFitColumns()
        {
            Columns[ColSourceOwner].OptionsColumn.FixedWidth = Columns[ColTargetOwner].OptionsColumn.FixedWidth = false;
            Columns[ColFilter].OptionsColumn.FixedWidth = false;

            int srcWidth = CalcColumnBestWidth(Columns[ColSourceOwner]);
            int tgWidth = CalcColumnBestWidth(Columns[ColTargetOwner]);
            targetOwnerWidthDP = Math.Max(srcWidth, tgWidth);

            if (targetOwnerWidthDP > 150)
            {
                targetOwnerWidthDP = 150;
            }

            Columns[ColSourceOwner].OptionsColumn.FixedWidth = Columns[ColTargetOwner].OptionsColumn.FixedWidth = Columns[ColFilter].OptionsColumn.FixedWidth = false;
        }

        /// <summary>
        /// Scrolling to the top first keeps the viewport valid once the rows under the groups
        /// disappear.
        /// </summary>
        public override void CollapseAllGroups()
        {
            Scroller.OnVScroll(0);
            base.CollapseAllGroups();
        }

        /// <summary>
        /// Groups rows by status, then, with no filter active, expands every status group except
        /// the identical one. The identical group is expanded too when it holds all data rows, so a
        /// fully identical comparison is not shown as a single collapsed group.
        /// </summary>
        public void GroupByStatusColumn()
        {
            Columns[ColStatus].Group();

            if (string.IsNullOrEmpty(ActiveFilterString))
            {
                // Group rows have negative handles; the loop visits -N to -1, where N is the
                // number of ComparisonState names, which assumes there is at most one group row
                // per state.
                for (int rowHandle = -Enum.GetNames(typeof(ComparisonState)).Length; rowHandle < 0; rowHandle++)
                {
                    object value = GetGroupRowValue(rowHandle);
                    bool expanded = value != GlossaryRes.Identical || GetChildRowCount(rowHandle) == DataRowCount;
                    SetRowExpanded(rowHandle, expanded);
                }
            }

            BestFitColumns();
            AdjustColumnWidths();
        }

        /// <summary>
        /// For comparison result editors, the cell value is pushed into the view info so the
        /// editor's own DisplayText gives the text that filtering and copying see.
        /// </summary>
        protected override string GetRowCellDisplayTextCore(int rowHandle, GridColumn column, BaseEditViewInfo bev, object value, bool forGroupRow)
        {
            if (bev is CompareResultViewInfo)
            {
                bev.EditValue = value;
                return bev.DisplayText;
            }
            return base.GetRowCellDisplayTextCore(rowHandle, column, bev, value, forGroupRow);
        }

        /// <summary>
        /// Any user or code width change reruns the whole layout so that the name columns absorb
        /// the difference.
        /// </summary>
        protected override void OnColumnWidthChanged(GridColumn column)
        {
            base.OnColumnWidthChanged(column);
            AdjustColumnWidths();
        }

        #region Technical methods

        /// <summary>
        /// Paints the background, an optional image at the left or right edge, text highlighted for
        /// the active filter when requested (otherwise plain), and a focus frame. At 100% scale
        /// with a left-aligned 16-pixel image, the text starts at 4 + 2 + 16 = 22 pixels.
        /// </summary>
        protected void DrawCellWithTextAndImage(RowCellCustomDrawEventArgs e, bool isDisabled, bool drawFilterEntrances)
        {
            e.Cache.FillRectangle(e.Appearance.GetBackBrush(e.Cache), e.Bounds);

            var image = e.Appearance.Image;

            int offset = WinUtils.Scale(4);
            int imageMargin = WinUtils.Scale(2);
            if (image != null)
            {
                var imageRect = new Rectangle(e.Bounds.Location, imageSize);
                imageRect.Offset(0, (e.Bounds.Height - imageSize.Height) / 2);
                if (e.Appearance.TextOptions.HAlignment == HorzAlignment.Far)
                {
                    imageRect.Offset(e.Bounds.Width - (imageSize.Width + imageMargin), 0);
                }
                else
                {
                    imageRect.Offset(imageMargin, 0);
                    offset += imageMargin;
                }
                UiUtils.DrawImage(e.Graphics, image, imageRect, isDisabled);
                offset += imageSize.Width;
            }

            var stringRect = new Rectangle(e.Bounds.Location, e.Bounds.Size);
            // The text shifts right only for near or default alignment; its width is reduced in
            // every case, so far-aligned text keeps clear of a right-side image.
            if (e.Appearance.TextOptions.HAlignment == HorzAlignment.Near || e.Appearance.TextOptions.HAlignment == HorzAlignment.Default)
            {
                stringRect.Offset(offset, 0);
            }
            stringRect.Width -= offset;

            var format = e.Appearance.GetStringFormat();
            format.Trimming = StringTrimming.EllipsisCharacter;

            bool isDrawn = false;

            if (drawFilterEntrances
            && !string.IsNullOrEmpty(e.Column.View.ActiveFilterString))
            {
                string filterString = GetTextFilterFromColumn(e.Column.View.ActiveFilterString);
                // Plain drawing below runs only if the highlighting helper reports that it drew
                // nothing.
                isDrawn = FilterControlUtils.DrawColorEntrances(e.DisplayText, filterString, e, stringRect, format, true, false, true);
            }
            if (!isDrawn)
            {
                e.Cache.DrawString(e.DisplayText, e.Appearance.GetFont(), e.Appearance.GetForeBrush(e.Cache), stringRect, format);
            }

            if (FocusedColumn == e.Column && FocusedRowHandle == e.RowHandle)
            {
                Rectangle rect = e.Bounds;
                rect.Inflate(1, 1);
                e.Cache.Paint.DrawFocusRectangle(
                e.Graphics, rect, e.Appearance.GetForeColor(), e.Appearance.GetBackColor());
            }
        }

        private static bool IsSameType(DataComparisonObject a)
        {
            return a.Source.ObjectType == a.Target.ObjectType;
        }

        /// <summary>
        /// Returns the text between the first '%' and the next '%', or up to the end if there is no
        /// second one. For example, "[SourceObject] Like '%emp%'" gives "emp", and a filter without
        /// '%' gives an empty string, which disables highlighting.
        /// </summary>
        private static string GetTextFilterFromColumn(string filter)
        {
            int filterStart = filter.IndexOf('%');
            if (filterStart < 0)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();

            while (++filterStart < filter.Length && filter[filterStart] != '%')
            {
                sb.Append(filter[filterStart]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Short names use optGroup, which drops the schema prefix; full names pass null options to
        /// GetObjectFullName.
        /// </summary>
        private static string GetObjectName(DataComparisonObject dco, bool isSource, bool isFullName)
        {
            var obj = isSource ? dco.Source : dco.Target;

            if (!isFullName)
            {
                return dco.GetObjectFullName(obj, optGroup);
            }

            return dco.GetObjectFullName(obj, null);
        }

        /// <summary>
        /// Lays out in up to three passes. The first uses the scaled minimum counter width and the
        /// measured owner width. If 80% of the resulting source name width (but at least half the
        /// minimum) is below the minimum, the counters are narrowed to that value. If the source
        /// name column is then narrower than the owner width, the owners shrink to it. Example: min
        /// 130, source 100 gives max(80, 65) = 80 counters.
        /// </summary>
        private void AdjustColumnWidths()
        {
            int colWidthDP = ScaleDPI.ScaleHorizontal(minColWidthDP);
            int curColWidthDP = ScaleDPI.ScaleHorizontal(targetOwnerWidthDP);

            AdjustColumnWidths(colWidthDP, curColWidthDP);

            int availableWidthDPEx = Math.Max(System.Convert.ToInt32(0.8 * Columns[ColSourceObject].Width), colWidthDP / 2);
            if (availableWidthDPEx < colWidthDP)
            {
                AdjustColumnWidths(availableWidthDPEx, curColWidthDP);
            }
            int curColWidthDPEx = Columns[ColSourceObject].Width;
            if (curColWidthDPEx < curColWidthDP)
            {
                AdjustColumnWidths(availableWidthDPEx, curColWidthDPEx);
            }
        }

        private void AdjustColumnWidths(int widthDP, int schemaNameWidthDP)
        {
            // Starts from the view's width, less the scrollbar when it is visible, so that the
            // columns fit without horizontal scrolling.
            int availableWidthDP = ViewInfo.Bounds.Width;

            if (ViewInfo.VScrollBarPresence == ScrollBarPresence.Visible)
            {
                availableWidthDP -= ScrollInfo.VScrollSize;
            }

            int filterControlWidthDP = ScaleDPI.ScaleHorizontal(filterControlIdentMinDP);
            int colWidth = widthDP;

            Columns[CheckColumnId].Width = filterControlWidthDP;

            Columns[ColSourceOwner].Width = schemaNameWidthDP;
            Columns[ColTargetOwner].Width = schemaNameWidthDP;
            Columns[ColFilter].Width = ScaleDPI.ScaleHorizontal(textControlIdentMinDP);
            Columns[ColSource].Width = colWidth;
            Columns[ColDifferent].Width = colWidth;
            Columns[ColTarget].Width = colWidth;
            Columns[ColEqual].Width = colWidth;
            Columns[ColConflict].Width = colWidth;

            // Both owner widths are subtracted whether or not those columns are visible, while
            // each counter is subtracted only when visible. Example: width 1000, owners 100, four
            // visible 130-wide counters and a 28-wide check column give 252, so each name column
            // gets 126.
            int calcWidthDP = availableWidthDP - 2 * schemaNameWidthDP;
            if (Columns[ColSource].Visible)
            {
                calcWidthDP -= colWidth;
            }

            if (Columns[ColDifferent].Visible)
            {
                calcWidthDP -= colWidth;
            }

            if (Columns[ColTarget].Visible)
            {
                calcWidthDP -= colWidth;
            }

            if (Columns[ColEqual].Visible)
            {
                calcWidthDP -= colWidth;
            }

            if (Columns[ColConflict].Visible)
            {
                calcWidthDP -= colWidth;
            }

            calcWidthDP -= filterControlWidthDP;

            int nameWidth = calcWidthDP / 2;
            Columns[ColTargetObject].Width = nameWidth;
            Columns[ColSourceObject].Width = nameWidth;

            // The Filter column's width is taken from the source name column, so in the example
            // the source name becomes 98.
            if (Columns[ColFilter].Visible)
            {
                Columns[ColSourceObject].Width -= Columns[ColFilter].Width;
            }

            // Integer halving and rounding can leave the visible, ungrouped columns off from the
            // panel width; the target name column absorbs the gap, so the columns fill the panel
            // exactly.
            int currentWidth = 0;
            foreach (GridColumn col in Columns)
            {
                if (col.Visible && col.GroupIndex < 0)
                {
                    currentWidth += col.Width;
                }
            }

            int expectedWidth = ViewInfo.ViewRects.ColumnPanelWidth;
            if (currentWidth != expectedWidth)
            {
                int diff = expectedWidth - currentWidth;
                Columns[ColTargetObject].Width += diff;
            }
        }

        /// <summary>
        /// Skips cells without a column or on handles that are not valid rows; the cell painter
        /// reads the data row, which such handles do not have.
        /// </summary>
        private void OnCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if ((e.Column == null) || !IsValidRowHandle(e.RowHandle))
            {
                return;
            }

            OnCustomDrawCell(e);
        }

        /// <summary>
        /// Configures the columns the base view generated from the data source. When there are
        /// none, nothing is configured and no resize handler is attached.
        /// </summary>
        protected override void OnPopulateColumns()
        {
            base.OnPopulateColumns();

            if (Columns.Count == 0)
            {
                return;
            }

            Columns[CheckColumnId].AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            Columns[CheckColumnId].Caption = string.Empty;
            Columns[CheckColumnId].OptionsColumn.AllowSize = false;

            Columns[CheckColumnId].OptionsColumn.FixedWidth = true;
            Columns[CheckColumnId].ToolTip = CompareSR.ExcludeIncludeAll + GlossaryRes.Objects.ToLower();

            Columns[ColStatus].SortMode = ColumnSortMode.Custom;
            Columns[ColStatus].SortOrder = ColumnSortOrder.Ascending;

            // Name is set to the localized caption, but the Columns[...] lookups in this class go
            // by field name, so they still find these columns.
            Columns[ColSourceObject].Name = CompareSR.ComparisonSource;
            Columns[ColSourceObject].Caption = CompareSR.ComparisonSource;
            Columns[ColSourceObject].OptionsColumn.AllowSize = false;
            Columns[ColSourceObject].OptionsColumn.FixedWidth = true;
            Columns[ColSourceObject].AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
            Columns[ColSourceObject].FilterMode = ColumnFilterMode.DisplayText;
            Columns[ColSourceObject].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;

            Columns[ColSourceOwner].Name = CompareSR.SourceOwner;
            Columns[ColSourceOwner].Caption = CompareSR.SourceOwner;
            Columns[ColSourceOwner].OptionsColumn.AllowSize = false;
            Columns[ColSourceOwner].OptionsColumn.FixedWidth = true;
            Columns[ColSourceOwner].AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
            Columns[ColSourceOwner].FilterMode = ColumnFilterMode.DisplayText;
            Columns[ColSourceOwner].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;

            Columns[ColTargetObject].Name = CompareSR.ComparisonTarget;
            Columns[ColTargetObject].Caption = CompareSR.ComparisonTarget;
            Columns[ColTargetObject].OptionsColumn.AllowSize = false;
            Columns[ColTargetObject].OptionsColumn.FixedWidth = true;
            Columns[ColTargetObject].FilterMode = ColumnFilterMode.DisplayText;

            Columns[ColTargetOwner].Name = CompareSR.TargetOwner;
            Columns[ColTargetOwner].Caption = CompareSR.TargetOwner;
            Columns[ColTargetOwner].OptionsColumn.AllowSize = false;
            Columns[ColTargetOwner].OptionsColumn.FixedWidth = true;
            Columns[ColTargetOwner].FilterMode = ColumnFilterMode.DisplayText;

            Columns[ColFilter].ToolTip = CompareSR.FilterCmdToolTip;
            Columns[ColFilter].OptionsColumn.ShowCaption = false;
            Columns[ColFilter].ImageAlignment = StringAlignment.Center;
            Columns[ColFilter].ImageIndex = groupImageIndex;
            Columns[ColFilter].OptionsColumn.AllowSize = false;
            Columns[ColFilter].OptionsColumn.FixedWidth = true;
            Columns[ColFilter].OptionsColumn.AllowSort = DefaultBoolean.True;

            Columns[ColSource].Caption = CompareSR.OnlySource;
            Columns[ColSource].OptionsColumn.AllowSize = false;

            Columns[ColSource].OptionsColumn.FixedWidth = true;
            Columns[ColSource].SortMode = ColumnSortMode.Custom;
            Columns[ColSource].OptionsColumn.AllowSort = DefaultBoolean.True;
            Columns[ColSource].ToolTip = CompareSR.ExcludeIncludeAll + CompareSR.OnlyInSourceRecords;


            Columns[ColDifferent].Caption = CompareSR.DifferentRecords;
            Columns[ColDifferent].OptionsColumn.AllowSize = false;
            Columns[ColDifferent].OptionsColumn.FixedWidth = true;
            Columns[ColDifferent].SortMode = ColumnSortMode.Custom;
            Columns[ColDifferent].OptionsColumn.AllowSort = DefaultBoolean.True;
            Columns[ColDifferent].ToolTip =
                CompareSR.ExcludeIncludeAll + CompareSR.DifferentRecords.ToLower();

            Columns[ColTarget].Caption = CompareSR.OnlyTarget;
            Columns[ColTarget].OptionsColumn.AllowSize = false;

            Columns[ColTarget].OptionsColumn.FixedWidth = true;
            Columns[ColTarget].SortMode = ColumnSortMode.Custom;
            Columns[ColTarget].OptionsColumn.AllowSort = DefaultBoolean.True;
            Columns[ColTarget].ToolTip =
                CompareSR.ExcludeIncludeAll + CompareSR.OnlyInTargetRecords;

            Columns[ColEqual].Caption = CompareSR.IdenticalRecords;
            Columns[ColEqual].OptionsColumn.AllowSize = false;
            Columns[ColEqual].OptionsColumn.FixedWidth = true;
            Columns[ColEqual].AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            Columns[ColEqual].SortMode = ColumnSortMode.Custom;
            Columns[ColEqual].OptionsColumn.AllowSort = DefaultBoolean.True;
            Columns[ColEqual].OptionsColumn.AllowEdit = false;

            Columns[ColConflict].Caption = CompareSR.ConflictRecords;
            Columns[ColConflict].OptionsColumn.AllowSize = false;
            Columns[ColConflict].OptionsColumn.FixedWidth = true;
            // The conflict counter starts hidden; AdjustColumnWidths reserves its width only when
            // it is made visible.
            Columns[ColConflict].Visible = false;
            Columns[ColConflict].SortMode = ColumnSortMode.Custom;
            Columns[ColConflict].OptionsColumn.AllowSort = DefaultBoolean.True;
            Columns[ColConflict].OptionsColumn.AllowEdit = false;

            Columns[ColObject].Visible = false;
            Columns[ColValidityCache].Visible = false;

            Columns[ColFilterDifferent].Visible = false;
            Columns[ColFilterSource].Visible = false;
            Columns[ColFilterTarget].Visible = false;

            // One count summary per group, shown in parentheses through the {2} slot of
            // GroupFormat.
            GroupSummary.Add(SummaryItemType.Count, string.Empty);
            GroupSummary[0].DisplayFormat = "({0})";

            // The include column and three record-kind counters become check columns; ShowCaption
            // is set after registration so those three counters end up showing their captions.
            AddCheckColumn(Columns[CheckColumnId]);
            AddCheckColumn(Columns[ColDifferent]);
            AddCheckColumn(Columns[ColSource]);
            AddCheckColumn(Columns[ColTarget]);

            Columns[ColDifferent].OptionsColumn.ShowCaption = true;
            Columns[ColSource].OptionsColumn.ShowCaption = true;
            Columns[ColTarget].OptionsColumn.ShowCaption = true;

            // The handler is removed before it is added, so that repopulating columns does not
            // attach it twice and run the layout twice per resize.
            GridControl.SizeChanged -= GridControlOnSizeChanged;
            GridControl.SizeChanged += GridControlOnSizeChanged;
        }

        private void GridControlOnSizeChanged(object sender, EventArgs e)
        {
            AdjustColumnWidths();
        }

        /// <summary>
        /// Every cell reads the DataComparisonObject from the hidden Object column of its data row.
        /// Filtered rows' Filter cells are painted fully here; name cells get a type icon and
        /// filter highlighting; zero counters and empty Filter cells get a hatch.
        /// </summary>
        protected void OnCustomDrawCell(RowCellCustomDrawEventArgs e)
        {
            var cco = (DataComparisonObject)GetDataRow(e.RowHandle)[ColObject];

            // A cell counts as disabled when its text is "0" (an empty counter) or when it is a
            // Filter cell with no text; whole rows also count as disabled when the objects are
            // equal.
            bool isDisabledCol = e.DisplayText == "0" || e.Column.FieldName == ColFilter && string.IsNullOrEmpty(e.DisplayText);
            bool isDisabledRow = cco.State == ComparisonState.Equal || isDisabledCol;

            // The gray text is skipped for selected rows, so they keep the selection colours.
            if (isDisabledRow && !IsRowSelected(e.RowHandle))
            {
                e.Appearance.ForeColor = ServiceManager.VisualStyle.GetColor(SkinColors.GrayText);
            }

            // The focused cell gets its own back and fore colours, set before any branch below
            // paints with them.
            if (e.Column == FocusedColumn && e.RowHandle == FocusedRowHandle)
            {
                e.Appearance.BackColor = ServiceManager.VisualStyle.GetColor(SkinColors.Text);
                e.Appearance.ForeColor = ServiceManager.VisualStyle.GetColor(SkinColors.ExecutionStatementText);
            }

            // For a filtered object, the Filter cell shows only the centred filter glyph and the
            // focus frame, and the return skips the hatch and name drawing.
            if (e.Column.FieldName == ColFilter)
            {
                if (cco.IsSourceFiltered || cco.IsTargetFiltered)
                {
                    var img = ServiceManager.Images.GetImageAt(groupImageIndex);
                    var rect = new Rectangle(e.Bounds.X + (e.Bounds.Width - img.Width) / 2, e.Bounds.Y + (e.Bounds.Height - img.Height) / 2, img.Width, img.Height);
                    e.Cache.FillRectangle(e.Appearance.GetBackBrush(e.Cache), e.Bounds);
                    UiUtils.DrawImage(e.Graphics, img, rect, isDisabledRow);
                    if (FocusedColumn == e.Column && FocusedRowHandle == e.RowHandle)
                    {
                        Rectangle rect2 = e.Bounds;
                        rect2.Inflate(1, 1);
                        e.Cache.Paint.DrawFocusRectangle(e.Graphics, rect2, e.Appearance.GetForeColor(), e.Appearance.GetBackColor());
                    }

                    e.Handled = true;
                    return;
                }
            }

            if (isDisabledCol)
            {
                // The hatch uses the fore colour at alpha 30 over the back colour, so it stays
                // faint in any skin.
                using (HatchBrush brush = new HatchBrush(HatchStyle.LightDownwardDiagonal, Color.FromArgb(30, e.Appearance.GetForeColor()), e.Appearance.GetBackColor()))
                {
                    e.Cache.FillRectangle(brush, e.Bounds);
                }
            }
            else if (e.Column.FieldName == ColSourceObject || e.Column.FieldName == ColTargetObject)
            {
                // Each name column shows the icon for its own side's object type, so a pair of
                // different types shows different icons.
                string type = e.Column.FieldName == ColSourceObject
                    ? cco.Source.ObjectType
                    : cco.Target.ObjectType;

                e.Appearance.Image = ServiceManager.Images.GetImage(SytaTorUtils.GetImageByType(type), SkinColors.Text);
                DrawCellWithTextAndImage(e, isDisabledRow, true);
                e.Handled = true;
            }
        }

        #endregion
    }
}
