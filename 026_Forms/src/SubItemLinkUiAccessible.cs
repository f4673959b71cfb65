/*
 * Gives sub-menu links an accessible object whose one child exposes the item's name, through
 * LinkObjectAccessible, while keeping the menu link base behavior.
 */
using DevExpress.XtraBars;
using DevAccessible = DevExpress.XtraBars.Accessible;
using Devart.Windows.Forms.Accessible;
using System.Windows.Forms;

internal class SubItemLinkUiAccessible : DevAccessible.BaseMenuLinkAccessible
{
  public SubItemLinkUiAccessible(BarCustomContainerItemLink link)
    : base(link)
  {
  }

  protected override AccessibleObject CreateAccessibleObject()
  {
    return new LinkObjectAccessible(this);
  }
}
