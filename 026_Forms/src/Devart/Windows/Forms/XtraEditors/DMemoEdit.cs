using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The multi-line text editor of the product's screens.
  /// </summary>
  public class DMemoEdit : MemoEdit
  {
  }
}
