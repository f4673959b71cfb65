/*
 * Paints a DAdvBandedGridView the way the base banded painter does. After that, when the view has
 * no rows and its grid control is not loading data, it draws the empty-view status description
 * over the area where rows would appear.
 */
namespace Devart.Windows.Forms.XtraGrid.Views.BandedGrid.Drawing {
  using System;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  
  using Devart.Windows.Forms.Data;
  using Devart.Windows.Forms.Drawing;
  using Devart.Windows.Forms.XtraGrid.Views.BandedGrid.ViewInfo;
  
  using DevExpress.Utils.Drawing;
  using DevExpress.XtraGrid.Drawing;
  using DevExpress.XtraGrid.Views.BandedGrid;
  using DevExpress.XtraGrid.Views.BandedGrid.Drawing;
  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.Grid.ViewInfo;

  
  /// <summary>
  /// The <b>DBandedGridPainter</b> class is a painter class that paint a 
  /// <see cref="DAdvBandedGridView">DAdvBandedGridView</see>.
  /// </summary>
  public class DBandedGridPainter : BandedGridPainter {

    public DBandedGridPainter(DAdvBandedGridView view)
      : base(view) { }

    public override void Draw(ViewDrawArgs ee) {
      base.Draw(ee);
      
      // The cast expects the view to be hosted in a DGridControl, which carries IsDataLoading and
      // the status provider.
      DGridControl gridControl = (DGridControl)ee.ViewInfo.View.GridControl;

      if (View.RowCount == 0 && !gridControl.IsDataLoading) {
        // The provider is optional. A null provider, a null status or an empty description draws
        // nothing.
        Status status = gridControl.EmptyViewStatusProvider?.GetEmptyViewStatus(gridControl);
        if (!string.IsNullOrEmpty(status?.Description)) {
          // This variable is used to give the status description a rectangle bounded by 
          // the grid view's cells. Row area is calculated to do that.
          DAdvBandedGridViewInfo vi = (DAdvBandedGridViewInfo)ee.ViewInfo;
          // Starts from the client bounds. For each visible strip above the rows, the top edge
          // moves down and the height shrinks by the same amount. For example, Y=0 and Height=300
          // with a 20-pixel header row and a 22-pixel auto-filter row give Y=42 and Height=258.
          Rectangle statusRect = vi.ClientBounds;
          DAdvBandedGridView view = (DAdvBandedGridView)vi.View;

          if (view.OptionsView.ShowColumnHeaders) {
            statusRect.Y += vi.ColumnRowHeight;
            statusRect.Height -= vi.ColumnRowHeight;
          }
          if (view.OptionsView.ShowAutoFilterRow) {
            // Subtracts only when the auto-filter row actually has layout info.
            GridRowInfo autoFilterRowInfo = vi.RowsInfo.GetInfoByHandle(DevExpress.XtraGrid.GridControl.AutoFilterRowHandle);
            if (autoFilterRowInfo != null) {
              statusRect.Y += autoFilterRowInfo.Bounds.Height;
              statusRect.Height -= autoFilterRowInfo.Bounds.Height;
            }
          }
          if (view.OptionsView.ShowGroupPanel) {
            statusRect.Y += vi.ViewRects.GroupPanel.Height;
            statusRect.Height -= vi.ViewRects.GroupPanel.Height;
          }
          // Skipped when the find panel's location lies inside the group panel, because that
          // height was already removed with the group panel.
          if (view.IsFindPanelVisible && !vi.ViewRects.GroupPanel.Contains(vi.FindPanelBounds.Location)) {
            statusRect.Y += vi.FindPanelBounds.Height;
            statusRect.Height -= vi.FindPanelBounds.Height;
          }

          // The text uses the foreground color and font of the row appearance.
          EmptyViewStatusPainter.Draw(ee.Cache, status, statusRect, vi.PaintAppearance.Row.ForeColor, vi.PaintAppearance.Row.Font);
        }
      }
    }
  }
}
