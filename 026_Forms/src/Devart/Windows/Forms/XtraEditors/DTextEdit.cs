using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The text editor of the product's screens.
  /// </summary>
  public class DTextEdit : TextEdit
  {
  }
}
