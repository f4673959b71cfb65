/*
 * Gives bar button links an accessible object whose one child exposes the item's name, through
 * LinkObjectAccessible, in place of the base object.
 */
using DevAccessible = DevExpress.XtraBars.Accessible;
using Devart.Windows.Forms.Accessible;
using System.Windows.Forms;

internal class ButtonLinkUiAccessible : DevAccessible.ButtonLinkAccessible
{
  public ButtonLinkUiAccessible(DevExpress.XtraBars.BarButtonItemLink link)
    : base(link)
  {
  }

  protected override AccessibleObject CreateAccessibleObject()
  {
    return new LinkObjectAccessible(this);
  }
}
