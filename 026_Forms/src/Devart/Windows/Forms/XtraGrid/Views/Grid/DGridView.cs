using System;
using DevExpress.XtraGrid.Views.Grid;
using Devart.ComponentModel.Data;
using Devart.Windows.Forms.Data;

namespace Devart.Windows.Forms.XtraGrid.Views.Grid
{
  /// <summary>
  /// Grid view over a DGridControl's data source, with the library's data controller.
  /// </summary>
  public class DGridView : GridView, IDataView
  {
    protected override string ViewName => "DGridView";

    public IDataSource Data
    {
      get { return GetGridControl()?.Data; }
      set { (GetGridControl() ?? throw new InvalidOperationException("The grid view is not connected to grid control.")).Data = value; }
    }

    public IEmptyViewStatusProvider EmptyViewStatusProvider
    {
      get { return GetGridControl()?.EmptyViewStatusProvider; }
      set { (GetGridControl() ?? throw new InvalidOperationException("The grid view is not connected to grid control.")).EmptyViewStatusProvider = value; }
    }

    /// <summary>
    /// The provider of the rows' tooltips (kept; the stand-in grid shows none from it).
    /// </summary>
    public IGridRowToolTipProvider ToolTipProvider { get; set; }

    protected override DevExpress.Data.BaseGridController CreateDataController() => new DCurrencyDataController();

    private DGridControl GetGridControl() => GridControl as DGridControl;
  }
}
