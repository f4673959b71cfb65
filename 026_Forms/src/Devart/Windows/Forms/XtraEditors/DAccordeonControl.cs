using DevExpress.XtraBars.Navigation;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The accordion of the product's screens.
  /// </summary>
  public class DAccordeonControl : AccordionControl
  {
  }
}
