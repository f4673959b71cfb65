/*
 * Accessible wrapper for an ordinary item of a DWinExplorerView. It reports the list-item role,
 * and its bounds come from the view's row layout info, or an empty rectangle when that info is
 * missing.
 */
namespace Devart.Windows.Forms.XtraGrid.Accessibility {
  using System.Drawing;
  using System.Windows.Forms;
  using Devart.Windows.Forms.XtraGrid.Views.Grid;
  using Devart.Windows.Forms.XtraGrid.Views.WinExplorer;
  using DevExpress.Accessibility;
  using DevExpress.XtraGrid.Accessibility;
  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.WinExplorer;

  public class DWinExplorerViewAccessibleRow : ColumnAccessibleRow {
    public DWinExplorerViewAccessibleRow(DWinExplorerView view, int rowHandle) : base(view, rowHandle) {
    }

    public override Rectangle Bounds {
      get {
        var info = View.ViewInfo.GetRowInfo(this.RowHandle);
        return info?.Bounds ?? Rectangle.Empty;
      }
    }

    protected override AccessibleRole RoleCore {
      get {
        return AccessibleRole.ListItem;
      }
    }

    protected DWinExplorerView View {
      get { return (DWinExplorerView)base.View; }
    }

    /// <summary>
    /// The new-item row and the auto-filter row get fixed localized names. Any other row takes the
    /// text from its item info, and becomes an empty string when there is no item info or no text.
    /// </summary>
    protected override string GetAccessibleRowName() {
      if(!View.IsNewItemRow(this.RowHandle)) {
        if (this.RowHandle != DevExpress.XtraGrid.GridControl.AutoFilterRowHandle ) {
          string text = View.ViewInfo.GetItemInfo(this.RowHandle)?.Text;
          if (text == null)
            return string.Empty;
          return text;
        }
        return GetString(AccStringId.GridFilterRow);
      }
      return GetString(AccStringId.GridNewItemRow);
    }
  }
}
