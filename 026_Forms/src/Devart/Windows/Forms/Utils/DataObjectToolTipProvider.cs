using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Devart.ComponentModel.Data;
using Devart.Windows.Forms.XtraGrid;

namespace Devart.Windows.Forms.Utils
{
  /// <summary>
  /// Row tooltips made from the row's model object; rows without one get none.
  /// </summary>
  public abstract class DataObjectToolTipProvider : IGridRowToolTipProvider
  {
    public bool IsRowOriented => true;

    public ToolTipModel GetToolTip(ISelectionElement row, ColumnView view, GridColumn column)
    {
      return row?.Data == null ? null : GetToolTip(row.Data);
    }

    protected abstract ToolTipModel GetToolTip(IModelObject obj);
  }
}
