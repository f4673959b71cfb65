using DevExpress.XtraTreeList;

namespace Devart.Windows.Forms.XtraTreeList
{
  /// <summary>
  /// The tree list of the product's screens.
  /// </summary>
  public class DTreeList : TreeList
  {
  }
}
