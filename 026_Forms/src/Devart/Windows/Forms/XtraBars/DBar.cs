using DevExpress.XtraBars;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// The product's toolbar.
  /// </summary>
  public class DBar : Bar
  {
  }
}
