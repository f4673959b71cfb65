using System.ComponentModel;

using DevExpress.Utils.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.Forms;

using Devart.Windows.Forms.Accessible;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Represents a popup menu.
  /// </summary>
  public class DPopupMenu : PopupMenu
  {
    #region constructors

    public DPopupMenu() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DPopupMenu"/> class.
    /// </summary>
    /// <param name="container">A <see cref="IContainer"/> object that contains <see cref="DPopupMenu"/> object.</param>
    public DPopupMenu(IContainer container) : base(container)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DPopupMenu"/> class.
    /// </summary>
    /// <param name="manager">Object manager containing a group of bar objects.</param>
    public DPopupMenu(BarManager manager)
      : base(manager)
    {
    }
    #endregion


    /// <summary>
    /// Static, so the flag is shared by all popup menus: closing any one of them sets it to false
    /// even when another is still open.
    /// </summary>
    private static bool isVisible;
    public static bool IsVisible
    {
      get { return isVisible; }
      private set { isVisible = value; }
    }


    /// <summary>
    /// Autotest mode uses a fixed, non-localized name so tests do not depend on the resource
    /// language.
    /// </summary>
    private string accessibleName = AccessibilitySettings.IsInUIAutotestMode()
                                      ? "Context"
                                      : Windows.Forms.Properties.Resources.ContextMenuAccessibleName;
    public string AccessibleName
    {
      get { return accessibleName; }
      set { accessibleName = value; }
    }
    /// <summary>
    /// The same accessible name goes on both the bar control and its hosting form.
    /// </summary>
    protected override PopupMenuBarControl CreatePopupControl(BarManager manager)
    {
      var popupMenuBarControl = base.CreatePopupControl(manager);
      popupMenuBarControl.AccessibleName = AccessibleName;
      return popupMenuBarControl;
    }

    protected override SubMenuControlForm CreateForm(BarManager manager, PopupMenuBarControl pc)
    {
      var form = base.CreateForm(manager, pc);
      form.AccessibleName = AccessibleName;
      return form;
    }

    protected override void OnPopup()
    {
      // The flag is set before base.OnPopup, so code running during popup already sees the menu as
      // open.
      IsVisible = true;
      base.OnPopup();
    }

    protected override void OnCloseUp(CustomPopupBarControl prevControl)
    {
      IsVisible = false;
      base.OnCloseUp(prevControl);
    }
  }
}
