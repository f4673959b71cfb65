/*
 * Shows recent files in a plain one-line grid with a 20-pixel icon column and the name, with no
 * headers, grid lines or editing, and with rows sorted by the Index field. Like the banded view,
 * it sets the hand cursor over cells, and its IsDataLoading flag keeps focus on the current row
 * while set.
 */
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.Windows.Forms.XtraGrid;
using Devart.Windows.Forms.XtraGrid.Views.Grid;
using Devart.SytaTor.Shell.RecentFiles.Model;
using Devart.Shell;

namespace Devart.SytaTor.Shell.RecentFiles.View
{
  public class RecentFilesGridView: DGridView
  {
    public RecentFilesGridView(DGridControl gridControl)
    {
      GridControl = gridControl;
      GridColumn column = Columns.AddVisible("Icon");
      column.UnboundDataType = typeof(Image);
      // Equal minimum, maximum and width pin the icon column at 20 pixels while ColumnAutoWidth
      // spreads the remaining width.
      column.MinWidth = column.MaxWidth = column.Width = 20;
      column = Columns.AddVisible("Name");
      column.FieldNameSortGroup = nameof(RecentFile.Index);

      BorderStyle = BorderStyles.NoBorder;
      FocusRectStyle = DrawFocusRectStyle.CellFocus;
      OptionsBehavior.Editable = false;
      OptionsBehavior.FocusLeaveOnTab = true;
      OptionsFind.AllowFindPanel = false;
      OptionsFilter.AllowFilterEditor = false;
      OptionsNavigation.UseTabKey = false;
      OptionsSelection.UseIndicatorForSelection = false;
      OptionsSelection.MultiSelect = false;
      OptionsSelection.EnableAppearanceFocusedCell = false;
      OptionsSelection.EnableAppearanceFocusedRow = false;
      OptionsSelection.EnableAppearanceHotTrackedRow = DefaultBoolean.True;
      OptionsView.ShowGroupPanel = false;
      OptionsView.ShowHorizontalLines = DefaultBoolean.False;
      OptionsView.ShowVerticalLines = DefaultBoolean.False;
      OptionsView.ShowColumnHeaders = false;
      OptionsView.ShowIndicator = false;
      OptionsView.ColumnAutoWidth = true;
      RowSeparatorHeight = 4;
      // Here column holds the Name column, because it was reassigned above. Its FieldNameSortGroup
      // makes this ascending sort follow Index rather than the name text.
      SortInfo.Add(new GridColumnSortInfo(column, DevExpress.Data.ColumnSortOrder.Ascending));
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

    protected override bool CheckCanLeaveRow(int currentRowHandle, bool raiseUpdateCurrentRow)
    {
      // While IsDataLoading is true, the focused row cannot change; the base check runs only
      // otherwise.
      return !IsDataLoading && base.CheckCanLeaveRow(currentRowHandle, raiseUpdateCurrentRow);
    }
  }
}
