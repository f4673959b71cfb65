using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The scrolling panel of the product's screens.
  /// </summary>
  public class DScrollableControl : XtraScrollableControl
  {
  }
}
