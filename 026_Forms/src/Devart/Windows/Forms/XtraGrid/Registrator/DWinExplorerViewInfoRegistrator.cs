/*
 * Registers the DWinExplorerView name with the grid, so views of that name get a
 * DSkinWinExplorerViewInfo for their layout. All other factory methods come from the base
 * registrator.
 */
namespace Devart.Windows.Forms.XtraGrid.Registrator {
  using Devart.Windows.Forms.XtraGrid.Views.WinExplorer;
  using Devart.Windows.Forms.XtraGrid.Views.WinExplorer.ViewInfo;

  using DevExpress.XtraGrid.Registrator;
  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraGrid.Views.Base.ViewInfo;


  public class DWinExplorerViewInfoRegistrator : WinExplorerViewInfoRegistrator {
    public override string ViewName { get { return "DWinExplorerView"; } }

    public override BaseViewInfo CreateViewInfo(BaseView view) {
      return new DSkinWinExplorerViewInfo((DWinExplorerView)view);
    }
  }
}
