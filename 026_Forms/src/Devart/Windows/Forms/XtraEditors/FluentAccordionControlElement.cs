using DevExpress.XtraBars.Navigation;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// An accordion element that keeps whether the mouse is over it, for templates that draw a hovered look.
  /// </summary>
  public class FluentAccordionControlElement : AccordionControlElement
  {
    public FluentAccordionControlElement(ElementStyle style)
      : base(style)
    {
    }

    public bool Hovered { get; set; }
  }
}
