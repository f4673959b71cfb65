/*
 * Data panel in the DWinExplorerView accessibility tree. Its client area is the bounds of the
 * whole view, and it builds a child object for each row the grid reports.
 */
namespace Devart.Windows.Forms.XtraGrid.Accessibility {
  using System.Drawing;
  using Devart.Windows.Forms.XtraGrid.Views.Grid;
  
  using Devart.Windows.Forms.XtraGrid.Views.WinExplorer;
  
  using DevExpress.Accessibility;
  using DevExpress.XtraGrid.Accessibility;
  using DevExpress.XtraGrid.Views.WinExplorer;

  
  public class DWinExplorerViewDataPanelAccessibleObject : BaseGridDataPanelAccessibleObject {
    public DWinExplorerViewDataPanelAccessibleObject(WinExplorerView view) : base(view) { }  
    public override Rectangle ClientBounds {
      get {
        return View.ViewInfo.Bounds;
      }
    }

    protected DWinExplorerView View {
      get { return (DWinExplorerView)Grid; }
    }

    /// <summary>
    /// Wraps only row objects of type DWinExplorerViewAccessibleRow or
    /// DWinExplorerViewAccessibleGroupRow; any other object at this index yields null, and no child
    /// is built for it.
    /// </summary>
    public override BaseAccessible CreateChild(int index) {
      var row = Grid.GetRow(index);
      if (!(row is DWinExplorerViewAccessibleRow) && !(row is DWinExplorerViewAccessibleGroupRow))
        return null;
      return new ColumnViewRowAccessibleObject((ColumnAccessibleRow)row);
    }
  }
}
