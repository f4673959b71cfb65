using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The date editor of the product's screens.
  /// </summary>
  public class DDateEdit : DateEdit
  {
  }
}
