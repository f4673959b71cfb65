using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Controls;
using Devart.Windows.Forms.Accessible;

using DevAccessible = DevExpress.XtraBars.Accessible;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Implements a base class encapsulating the functionality of <see cref="DBarSubItem"/> links.
  /// </summary>
  public class DBarSubItemLink : BarSubItemLink
  {
    #region Constructors

    /// <param name="links">A <see cref="BarItemLink">BarItemLink</see> collection owning the created link.</param>
    /// <param name="item">A <see cref="BarItem">BarItem</see> to be associated with the link.</param>
    /// <param name="linkedObject">An object a link refers to.</param>
    public DBarSubItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
      : base(links, item, linkedObject)
    {
    }
    #endregion

    /// <summary>
    /// Menu link accessible object whose child reports the item's name.
    /// </summary>
    protected override DevExpress.Accessibility.BaseAccessible CreateAccessibleInstance()
    {
      return new SubItemLinkUiAccessible(this);
    }

    /// <summary>
    /// The popup form exists only after base.OnCreateForm, so the name is set after that call.
    /// </summary>
    protected override void OnCreateForm()
    {
      base.OnCreateForm();

      // SubControl is looked up on the direct base type by reflection; if the property is missing
      // or renamed, this line throws. In autotest mode the form is named after the item plus
      // ".SubMenu", so a menu named "File" gets "File.SubMenu".
      if (AccessibilitySettings.IsInUIAutotestMode())
        ((CustomPopupBarControl)GetType().BaseType.GetProperty("SubControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(this, null)).Form.AccessibleName = Item.Name + ".SubMenu";
    }
  }
}
