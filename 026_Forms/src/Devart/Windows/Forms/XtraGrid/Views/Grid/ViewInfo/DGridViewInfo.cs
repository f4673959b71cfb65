/*
 * Layout info for a DGridView, unchanged from the base GridViewInfo.
 */
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Devart.Windows.Forms.XtraGrid.Views.Grid.ViewInfo
{
  public class DGridViewInfo : GridViewInfo
  {
    public DGridViewInfo(DGridView gridView)
      : base(gridView)
    {
    }
  }
}
