/*
 * Paints a status message over an empty grid view after the normal drawing. It draws only when the
 * view's control is a DGridControl, the view has no rows, the control is not loading and its
 * EmptyViewStatusProvider gives a status with a description. The text fills the client area, minus
 * the header row when column headers show, in the row colour and font.
 */
using System.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.Drawing;

namespace Devart.Windows.Forms.XtraGrid.Views.Grid.Drawing
{
  /// <summary>
  /// Draws the empty view status over a DGridView with no rows, below the column headers, as DBandedGridPainter does.
  /// </summary>
  public class DGridPainter : GridPainter
  {
    public DGridPainter(DGridView view)
      : base(view)
    {
    }

    public override void Draw(ViewDrawArgs ee)
    {
      base.Draw(ee);
      var gridControl = View.GridControl as DGridControl;
      if (gridControl == null || View.RowCount != 0 || gridControl.IsDataLoading)
        return;
      Status status = gridControl.EmptyViewStatusProvider?.GetEmptyViewStatus(gridControl);
      if (string.IsNullOrEmpty(status?.Description))
        return;
      var vi = (GridViewInfo)ee.ViewInfo;
      Rectangle statusRect = vi.ClientBounds;
      if (View.OptionsView.ShowColumnHeaders)
      {
        statusRect.Y += vi.ColumnRowHeight;
        statusRect.Height -= vi.ColumnRowHeight;
      }
      EmptyViewStatusPainter.Draw(ee.Cache, status, statusRect, vi.PaintAppearance.Row.ForeColor, vi.PaintAppearance.Row.Font);
    }
  }
}
