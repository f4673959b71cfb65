/*
 * Shows recent-file entries in a banded grid where each record takes two stacked rows, a bold name
 * over a grayed path trimmed in the middle, next to a fixed-width icon band that spans both rows.
 * The constructor builds the bands and columns and sets a read-only look with no headers. Icon
 * values are unbound and come from each RecentFile's image, scaled to the view's DPI. The cell
 * mouse hooks switch the hand cursor on and off. While IsDataLoading is set, the focused row
 * cannot be left.
 */
using System;
using System.Drawing;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using Devart.Windows.Forms.XtraGrid;
using Devart.Windows.Forms.XtraGrid.Views.BandedGrid;
using Devart.SytaTor.Shell.RecentFiles.Model;
using Devart.Shell;

namespace Devart.SytaTor.Shell.RecentFiles.View
{
  public class RecentFilesBandedGridView : DAdvBandedGridView
  {
    public RecentFilesBandedGridView(DGridControl gridControl) : base()
    {
      GridControl = gridControl;

      BandedGridColumn column;
      // The first band is locked at 36 pixels so the icon column keeps its width when
      // ColumnAutoWidth stretches the other columns.
      GridBand band = Bands.Add();
      band.MinWidth = 36;
      band.OptionsBand.FixedWidth = true;
      band.Width = 36;

      column = Columns.AddVisible("Icon");
      // AutoFillDown stretches the icon cell down through the second row, so it sits beside both
      // the name and the path.
      column.AutoFillDown = true;
      column.UnboundDataType = typeof(Image);
      column.MinWidth = 36;
      column.Width = 36;
      band.Columns.Add(column);

      band = Bands.Add();
      BandedGridColumn nameColumn = Columns.AddVisible("Name");
      nameColumn.AppearanceCell.FontStyleDelta = FontStyle.Bold;
      // Sorting and grouping by this column read the Index field instead of the shown name, so the
      // ascending sort set at the end orders rows by Index.
      nameColumn.FieldNameSortGroup = nameof(RecentFile.Index);
      band.Columns.Add(nameColumn);
      BandedGridColumn pathColumn = Columns.AddVisible("Path");
      // RowIndex 1 puts the path under the name within the same band.
      pathColumn.RowIndex = 1;
      pathColumn.AppearanceCell.TextOptions.Trimming = Trimming.EllipsisPath;
      pathColumn.AppearanceCell.ForeColor = ServiceManager.VisualStyle.GetColor(SkinColors.GrayText);
      band.Columns.Add(pathColumn);

      BorderStyle = BorderStyles.NoBorder;
      FocusRectStyle = DrawFocusRectStyle.CellFocus;
      OptionsBehavior.Editable = false;
      OptionsBehavior.FocusLeaveOnTab = true;
      OptionsFind.AllowFindPanel = false;
      OptionsFilter.AllowFilterEditor = false;
      OptionsNavigation.UseAdvHorzNavigation = false;
      OptionsNavigation.UseAdvVertNavigation = false;
      OptionsNavigation.UseTabKey = false;
      OptionsSelection.UseIndicatorForSelection = false;
      OptionsSelection.MultiSelect = false;
      OptionsSelection.EnableAppearanceFocusedCell = false;
      OptionsSelection.EnableAppearanceFocusedRow = false;
      OptionsSelection.EnableAppearanceHotTrackedRow = DefaultBoolean.True;
      OptionsView.ShowGroupPanel = false;
      OptionsView.ShowHorizontalLines = DefaultBoolean.False;
      OptionsView.ShowVerticalLines = DefaultBoolean.False;
      OptionsView.ShowBands = false;
      OptionsView.ShowColumnHeaders = false;
      OptionsView.ShowIndicator = false;
      OptionsView.ColumnAutoWidth = true;
      RowSeparatorHeight = 4;
      SortInfo.Add(new GridColumnSortInfo(nameColumn, ColumnSortOrder.Ascending));
    }

    public bool IsDataLoading { get; set; }

    protected override void OnCellMouseEnter(BaseHitInfo hitInfo)
    {
      GridControl.Cursor = System.Windows.Forms.Cursors.Hand;
    }

    protected override void OnCellMouseLeave(BaseHitInfo hitInfo)
    {
      GridControl.Cursor = System.Windows.Forms.Cursors.Default;
    }

    protected override void OnLookAndFeelChanged()
    {
      base.OnLookAndFeelChanged();
      // The gray comes from the current skin, so it is read again on every look-and-feel change,
      // and the data is refreshed so the cells are redrawn.
      Columns["Path"].AppearanceCell.ForeColor = ServiceManager.VisualStyle.GetColor(SkinColors.GrayText);
      RefreshData();
    }

    protected override void RaiseCustomUnboundColumnData(CustomColumnDataEventArgs e)
    {
      if (e.Column.FieldName == "Icon")
      {
        // The cast requires every data row to be a RecentFile.
        RecentFile recentFile = (RecentFile)e.Row;
        e.Value = recentFile.Image.GetBitmap(x => ViewInfo.ScaleHorizontal(x * 2), x => ViewInfo.ScaleVertical(x) * 2);
      }
      else
      {
        base.RaiseCustomUnboundColumnData(e);
      }
    }

    protected override int RaiseRowHeight(int rowHandle, int rowHeight)
    {
      // Rows are never shorter than 16 pixels scaled to the view's DPI, whatever height the base
      // computes.
      return Math.Max(base.RaiseRowHeight(rowHandle, rowHeight), ViewInfo.ScaleDPI.ScaleVertical(16));
    }

    protected override bool CheckCanLeaveRow(int currentRowHandle, bool raiseUpdateCurrentRow)
    {
      // While IsDataLoading is true, focus stays on the current row and the base check is not run.
      return !IsDataLoading && base.CheckCanLeaveRow(currentRowHandle, raiseUpdateCurrentRow);
    }
  }
}
