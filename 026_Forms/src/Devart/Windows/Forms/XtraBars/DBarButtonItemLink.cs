using DevExpress.XtraBars;
using DevExpress.XtraBars.Accessible;
using Devart.Windows.Forms.Accessible;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Implements a base class encapsulating the functionality of <see cref="DBarButtonItem"/> links.
  /// </summary>
  public class DBarButtonItemLink : BarButtonItemLink
  {
    /// <param name="links">A <see cref="BarItemLink">BarItemLink</see> collection owning the created link.</param>
    /// <param name="item">A <see cref="BarItem">BarItem</see> to be associated with the link.</param>
    /// <param name="linkedObject">An object a link refers to.</param>
    public DBarButtonItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
      : base(links, item, linkedObject)
    {
    }

    /// <summary>
    /// Swaps the default accessible object for one whose single child reports the item's Name,
    /// giving automation tests a stable identifier.
    /// </summary>
    protected override DevExpress.Accessibility.BaseAccessible CreateAccessibleInstance()
    {
      return new ButtonLinkUiAccessible(this);
    }
  }
}
