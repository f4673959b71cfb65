using DevExpress.XtraBars;
using Devart.Windows.Forms.Accessible;
using DevAccessible = DevExpress.XtraBars.Accessible;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Implements a base class encapsulating the functionality of <see cref="DBarCheckItem"/> links.
  /// </summary>
  public class DBarCheckItemLink : BarCheckItemLink
  {
    #region Constructors

    /// <param name="links">A <see cref="BarItemLink">BarItemLink</see> collection owning the created link.</param>
    /// <param name="item">A <see cref="BarItem">BarItem</see> to be associated with the link.</param>
    /// <param name="linkedObject">An object a link refers to.</param>
    public DBarCheckItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
      : base(links, item, linkedObject)
    {
    }
    #endregion

    /// <summary>
    /// Check links extend the base button accessible, so their name comes from the item's Name
    /// rather than its caption.
    /// </summary>
    protected override DevExpress.Accessibility.BaseAccessible CreateAccessibleInstance()
    {
      return new CheckLinkUiAccessible(this);
    }
  }
}
