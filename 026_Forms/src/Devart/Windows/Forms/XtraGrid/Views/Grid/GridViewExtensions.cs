using DevExpress.Utils.Behaviors.Common;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.Windows.Forms.XtraGrid.Views.Grid
{
  /// <summary>
  /// Rows of a grid view as its behaviours name them.
  /// </summary>
  public static class GridViewExtensions
  {
    /// <summary>
    /// The row of the record a cell behaviour works on (null outside the rows).
    /// </summary>
    public static object GetRow(this GridView view, ProcessCellEventArgs e)
    {
      return view.GetRow(view.GetRowHandle(e.RecordId));
    }
  }
}
