using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// The flow layout of the product's screens: sizes itself to the controls it holds.
  /// </summary>
  public class DFlowLayoutPanel : FlowLayoutPanel
  {
    public DFlowLayoutPanel()
    {
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
    }
  }
}
