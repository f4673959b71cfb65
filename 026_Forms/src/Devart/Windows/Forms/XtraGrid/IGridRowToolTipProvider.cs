using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Devart.ComponentModel.Data;
using Devart.Windows.Forms.Utils;

namespace Devart.Windows.Forms.XtraGrid
{
  /// <summary>
  /// Gives the tooltip of a grid row, or of a cell when not row oriented; null for none.
  /// </summary>
  public interface IGridRowToolTipProvider
  {
    bool IsRowOriented { get; }

    ToolTipModel GetToolTip(ISelectionElement row, ColumnView view, GridColumn column);
  }
}
