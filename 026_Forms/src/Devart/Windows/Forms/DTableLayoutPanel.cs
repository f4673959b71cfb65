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

    /// <summary>
    /// Starts placing controls in the cells; EndLayout of the builder ends it.
    /// </summary>
    public TableLayoutBuilder BeginLayout()
    {
      return new TableLayoutBuilder(this);
    }
  }
}
