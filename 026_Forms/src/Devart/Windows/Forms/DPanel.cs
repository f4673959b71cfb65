using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// The plain panel of the product's screens: fills its parent unless a caller docks it otherwise, as the layout
  /// table of the screens does (a host placed in a stretched cell of a table fills that cell).
  /// </summary>
  public class DPanel : Panel
  {
    public DPanel()
    {
      Dock = DockStyle.Fill;
    }
  }
}
