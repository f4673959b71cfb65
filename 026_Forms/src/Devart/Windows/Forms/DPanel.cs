using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// The plain panel of the product's screens.
  /// </summary>
  public class DPanel : Panel
  {
  }
}
