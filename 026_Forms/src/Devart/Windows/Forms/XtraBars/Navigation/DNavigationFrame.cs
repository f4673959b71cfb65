/*
 * Navigation frame that fills its parent, uses the default margin, turns off transition animation
 * under any operating-system emulation, and builds its accessible object from
 * NavigationFrameUiAccessible.
 */
using System.Windows.Forms;

using Devart.Windows.Environment;

using DevAccessible = DevExpress.XtraBars.Navigation.Accessible;

using DevExpress.Utils;
using DevExpress.XtraBars.Navigation;
using Devart.Windows.Forms.Accessible;

namespace Devart.Windows.Forms.XtraBars.Navigation
{
  public class DNavigationFrame : NavigationFrame
  {
    #region Constructors

    public DNavigationFrame()
    {
      Dock = DockStyle.Fill;
      Margin = Paddings.DefaultMargin;
      // When Emulation is None, the animation setting keeps its default.
      if (OperatingSystem.Local.Emulation != Emulation.None)
        AllowTransitionAnimation = DefaultBoolean.False;
    }
    #endregion


    protected override DevExpress.Accessibility.BaseAccessible CreateAccessibleInstance()
    {
      return new NavigationFrameUiAccessible(this);
    }


    public override NavigationPageBase CreateNewPage()
    {
      // New pages start at the frame's current size and take their padding from DNavigationPage.
      var page = new DNavigationPage { Size = Size };
      return page;
    }

    /// <summary>
    /// The control the selected page shows (made on first use); null with no page.
    /// </summary>
    public Control CurrentControlInner()
    {
      return GetCurrentControl();
    }
  }
}
