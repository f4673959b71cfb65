/*
 * Exposes a group row of a DWinExplorerView to accessibility clients: its name is the group's
 * display text, its bounds come from the view's layout info, and its default action toggles
 * expansion. Expanded is read from the view on every access, so the action text, the state flags
 * and the toggle all follow the current expansion.
 */
namespace Devart.Windows.Forms.XtraGrid.Accessibility {
  using System.Drawing;
  using System.Windows.Forms;
  using Devart.Windows.Forms.XtraGrid.Views.WinExplorer;
  
  using DevExpress.Accessibility;
  using DevExpress.XtraGrid.Accessibility;
  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.WinExplorer;
  using DevExpress.XtraGrid.Views.WinExplorer.ViewInfo;

  
  public class DWinExplorerViewAccessibleGroupRow : ColumnAccessibleRow {
    public DWinExplorerViewAccessibleGroupRow(DWinExplorerView view, int rowHandle) : base(view, rowHandle) { }

    /// <summary>
    /// Group rows report no cells to accessibility clients.
    /// </summary>
    public override int CellCount {
      get { return 0; }
    }

    public bool Expanded {
      get { return View.GetRowExpanded(this.RowHandle); }
    }

    /// <summary>
    /// Falls back to an empty rectangle when the layout info has no entry for this handle.
    /// </summary>
    public override Rectangle Bounds {
      get {
        var info = View.ViewInfo.GetRowInfo(this.RowHandle);
        return info?.Bounds ?? Rectangle.Empty;
      }
    }

    protected DWinExplorerView View {
      get { return (DWinExplorerView)base.View; }
    }

    public override string GetDefaultAction() {
      if(!Expanded)
        return GetString(AccStringId.GridRowExpand);
      return GetString(AccStringId.GridRowCollapse);
    }

    public override void DoDefaultAction() {
      View.SetRowExpanded(this.RowHandle, !Expanded);
    }

    protected override string GetAccessibleRowName() {
      return View.GetGroupRowDisplayText(this.RowHandle);
    }

    protected override AccessibleStates GetAccessibleState() {
      return base.GetAccessibleState() | (Expanded ? AccessibleStates.Expanded : AccessibleStates.Collapsed);
    }
  }
}
