using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The product's link control.
  /// </summary>
  public class DHyperLinkEdit : HyperLinkEdit
  {
  }
}
