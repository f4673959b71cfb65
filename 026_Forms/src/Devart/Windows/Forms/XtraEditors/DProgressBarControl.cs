using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The progress bar of the product's screens.
  /// </summary>
  public class DProgressBarControl : ProgressBarControl
  {
  }
}
