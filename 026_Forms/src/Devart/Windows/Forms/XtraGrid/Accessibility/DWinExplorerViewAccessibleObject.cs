/*
 * Root accessible object for a DWinExplorerView. The view itself serves as the grid source, no
 * header object is supplied, and the rows part is a DWinExplorerViewDataPanelAccessibleObject
 * built over the same view.
 */
namespace Devart.Windows.Forms.XtraGrid.Accessibility {
  using Devart.Windows.Forms.XtraGrid.Views.Grid;
  using Devart.Windows.Forms.XtraGrid.Views.WinExplorer;
  
  using DevExpress.Accessibility;
  using DevExpress.XtraGrid.Accessibility;
  using DevExpress.XtraGrid.Columns;
  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.Grid;
  using DevExpress.XtraGrid.Views.WinExplorer;

  
  public class DWinExplorerViewAccessibleObject : ColumnViewAccessibleObject {
    public DWinExplorerViewAccessibleObject(DWinExplorerView view) : base(view) { }

    protected DWinExplorerView View {
      get { return (DWinExplorerView)base.View; }
    }

    protected override IAccessibleGrid Grid {
      get { return View; }
    }

    /// <summary>
    /// Returns null, so no column header panel is exposed for this view.
    /// </summary>
    protected override BaseGridHeaderPanelAccessibleObject CreateHeader() {
      return null;
    }

    protected override BaseGridDataPanelAccessibleObject CreateRows() {
      return new DWinExplorerViewDataPanelAccessibleObject(View);
    }
  }
}
