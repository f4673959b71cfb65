using DevExpress.XtraGrid.Accessibility;
using DevExpress.XtraGrid.Views.WinExplorer;
using Devart.Windows.Forms.XtraGrid.Accessibility;

namespace Devart.Windows.Forms.XtraGrid.Views.WinExplorer
{
  /// <summary>
  /// Explorer view whose accessible rows are the library's: group rows that expand and collapse, item rows named by
  /// their text.
  /// </summary>
  public class DWinExplorerView : WinExplorerView
  {
    protected override string ViewName => "DWinExplorerView";

    protected override IAccessibleGridRow GetAccessibleRow(int index)
    {
      if (IsGroupRow(index))
        return new DWinExplorerViewAccessibleGroupRow(this, index);
      return new DWinExplorerViewAccessibleRow(this, index);
    }
  }
}
