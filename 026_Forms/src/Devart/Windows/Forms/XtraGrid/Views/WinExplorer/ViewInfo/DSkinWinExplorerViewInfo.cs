/*
 * Layout info for a DWinExplorerView; only the constructor's view type is narrowed.
 */
using DevExpress.XtraGrid.Views.WinExplorer.ViewInfo;

namespace Devart.Windows.Forms.XtraGrid.Views.WinExplorer.ViewInfo
{
  public class DSkinWinExplorerViewInfo : WinExplorerViewInfo
  {
    public DSkinWinExplorerViewInfo(DWinExplorerView view)
      : base(view)
    {
    }
  }
}
