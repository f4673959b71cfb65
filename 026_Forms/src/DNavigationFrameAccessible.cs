/*
 * Reshapes the accessibility tree of navigation frames when UI autotest mode is on. For a
 * NavigationPane, the children become one header per page, each holding a single named tab item,
 * followed by a caption for the selected page. Other frames, and all frames outside autotest mode,
 * keep the base behavior.
 */
using System.Windows.Forms;

using DevExpress.Accessibility;
using DxAccessible = DevExpress.XtraBars.Navigation.Accessible;

using Devart.Windows.Forms.Accessible;

internal class NavigationFrameUiAccessible : DxAccessible.NavigationFrameAccessible
{
  public NavigationFrameUiAccessible(DevExpress.XtraBars.Navigation.NavigationFrame frame)
    : base(frame)
  {
  }

  protected override void OnChildrenCountChanged()
  {
    if (AccessibilitySettings.IsInUIAutotestMode())
    {
      var navigationPane = this.NavigationFrame as DevExpress.XtraBars.Navigation.NavigationPane;
      if (navigationPane != null)
      {
        foreach (DevExpress.XtraBars.Navigation.NavigationPageBase page in navigationPane.Pages)
          AddChild(new NavigationPageHeaderUiAccessible(navigationPane, page));

        // With no selected page, no caption child is added, but the page headers added above stay.
        if (navigationPane.SelectedPage == null) return;
        AddChild(new NavigationPaneCaptionAccessible(navigationPane, (DevExpress.XtraBars.Navigation.INavigationPage)navigationPane.SelectedPage));
      }
      else
      {
        base.OnChildrenCountChanged();
      }
    }
    else
    {
      base.OnChildrenCountChanged();
    }
  }
}

internal class NavigationPageHeaderUiAccessible : DxAccessible.NavigationPageHeaderAccessible
{
  private TabItemAccessible tabItemAccessible;
  public NavigationPageHeaderUiAccessible(DevExpress.XtraBars.Navigation.NavigationPane pane, DevExpress.XtraBars.Navigation.NavigationPageBase page)
    : base(pane, page)
  {
    // Built once per header, so every call to GetChild returns this same object.
    this.tabItemAccessible = new TabItemAccessible(this, page.Name);
  }

  public override int GetChildCount()
  {
    return 1;
  }

  public override AccessibleObject GetChild(int index)
  {
    return tabItemAccessible;
  }
}

internal class TabItemAccessible : DevExpress.Accessibility.BaseAccessibleObjectCore
{
  string name;
  public TabItemAccessible(IDXAccessible owner, string name)
    : base(owner)
  {
    // A page named Orders gives a tab item named OrdersTabItem, which a test can look up by that
    // name.
    this.name = name + "TabItem";
  }

  public override string Name
  {
    get
    {
      return this.name;
    }
  }


  /// <summary>
  /// The tab item is a leaf in the tree.
  /// </summary>
  public override int GetChildCount()
  {
    return 0;
  }
}
