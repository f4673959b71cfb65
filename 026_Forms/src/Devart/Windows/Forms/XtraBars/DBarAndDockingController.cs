/*
 * Bar and docking controller that, from either constructor, sets the bar item font and each listed
 * docking appearance font to the system font, then turns off link lighting and sets the
 * recent-items percent to 100.
 */
using Devart.Windows.Forms.Drawing;
using DevExpress.XtraBars;

namespace Devart.Windows.Forms.XtraBars
{
  public sealed class DBarAndDockingController : BarAndDockingController
  {
    #region Constructors

    public DBarAndDockingController()
    {
      SetUp();
    }

    public DBarAndDockingController(System.ComponentModel.IContainer components)
      : base(components)
    {
      SetUp();
    }
    #endregion


    private void SetUp()
    {
      // The calls chain, and each lambda picks out one appearance font to replace.
      this
        .ApplySystemFont(controller => controller.AppearancesBar.ItemsFont)
        .ApplySystemFont(controller => controller.AppearancesDocking.Tabs.Font)
        .ApplySystemFont(controller => controller.AppearancesDocking.ActiveTab.Font)
        .ApplySystemFont(controller => controller.AppearancesDocking.FloatFormCaption.Font)
        .ApplySystemFont(controller => controller.AppearancesDocking.FloatFormCaptionActive.Font)
        .ApplySystemFont(controller => controller.AppearancesDocking.HidePanelButton.Font)
        .ApplySystemFont(controller => controller.AppearancesDocking.HidePanelButtonActive.Font)
        .ApplySystemFont(controller => controller.AppearancesDocking.PanelCaption.Font)
        .ApplySystemFont(controller => controller.AppearancesDocking.PanelCaptionActive.Font);

      PropertiesBar.AllowLinkLighting = false;
      // A value of 100 keeps every item counted as recent, so menus do not trim items.
      PropertiesBar.MostRecentItemsPercent = 100;
    }
  }
}
