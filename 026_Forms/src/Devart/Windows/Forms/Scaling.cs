using System.Drawing;
using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// Scales a screen built in code at 96 DPI to the font and DPI of the system.
  /// </summary>
  public static class Scaling
  {
    public static void AutoScale(ContainerControl control, AutoScaleMode mode)
    {
      control.AutoScaleDimensions = mode == AutoScaleMode.Dpi ? new SizeF(96F, 96F) : new SizeF(6F, 13F);
      control.AutoScaleMode = mode;
    }
  }
}
