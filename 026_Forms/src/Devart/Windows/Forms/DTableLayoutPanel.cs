using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// The layout table of the product's screens: sizes itself to its cells, which size to their controls.
  /// </summary>
  public class DTableLayoutPanel : TableLayoutPanel
  {
    public DTableLayoutPanel()
    {
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
    }
  }
}
