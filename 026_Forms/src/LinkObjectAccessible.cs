/*
 * Accessible object for a bar link with exactly one child, a LinkNameAccessible that carries the
 * item's name.
 */
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevAccessible = DevExpress.XtraBars.Accessible;

internal class LinkObjectAccessible : BaseAccessibleObjectCore
{
  private LinkNameAccessible uiaElement;
  public LinkObjectAccessible(DevAccessible.BaseLinkAccessible owner)
    : base(owner)
  {
    uiaElement = new LinkNameAccessible(owner);
  }

  public override int GetChildCount()
  {
    return 1;
  }

  public override AccessibleObject GetChild(int index)
  {
    // The index is ignored, so any index returns the single child.
    return uiaElement;
  }
}
