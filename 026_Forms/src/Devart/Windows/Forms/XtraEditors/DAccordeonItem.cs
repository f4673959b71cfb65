using DevExpress.XtraBars.Navigation;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// An accordion item that keeps whether the mouse is over it, for templates that draw a hovered look.
  /// </summary>
  public class DAccordeonItem : AccordionControlElement
  {
    public DAccordeonItem()
      : base(ElementStyle.Item)
    {
    }

    public bool Hovered { get; set; }
  }
}
