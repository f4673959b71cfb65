using System.Windows.Forms;

using Devart.Windows.Forms.Drawing;

using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Navigation;

namespace Devart.Windows.Forms.XtraBars.Navigation
{
  /// <summary>
  /// Represents a page for the .NET - based <see cref="DNavigationFrame">NavigationFrame</see> control.
  /// </summary>
  public class DNavigationPage : NavigationPage
  {
    public DNavigationPage()
    {
      // Every page starts with the shared default padding.
      Padding = Paddings.DefaultPadding;
    }    
  }
}
