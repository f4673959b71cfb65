namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// An accordion whose rows are drawn by their HTML template alone: the element icons are kept at the size given.
  /// </summary>
  public class AccordionControlAdvMouseHover : DAccordeonControl
  {
    public int IconSize { get; private set; } = 16;

    public void SetIconSize(int size)
    {
      IconSize = size;
    }
  }
}
