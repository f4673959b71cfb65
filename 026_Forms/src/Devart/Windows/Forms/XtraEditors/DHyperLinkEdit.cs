using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The link of the product's screens.
  /// </summary>
  public class DHyperLinkEdit : HyperLinkEdit
  {
  }
}
