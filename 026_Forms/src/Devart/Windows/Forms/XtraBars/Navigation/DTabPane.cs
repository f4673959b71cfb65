/*
 * Tab pane whose accessible object comes from NavigationFrameUiAccessible, the same class
 * DNavigationFrame uses.
 */
using DevExpress.XtraBars.Navigation;
using Devart.Windows.Forms.Accessible;
using DevAccessible = DevExpress.XtraBars.Navigation.Accessible;

namespace Devart.Windows.Forms.XtraBars.Navigation
{
  public class DTabPane : TabPane
  {
    protected override DevExpress.Accessibility.BaseAccessible CreateAccessibleInstance()
    {
      return new NavigationFrameUiAccessible(this);
    }
  }
}
