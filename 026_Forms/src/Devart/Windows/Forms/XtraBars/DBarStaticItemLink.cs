using DevExpress.XtraBars;

using Devart.Windows.Forms;
using Devart.Windows.Forms.Accessible;

using DevAccessible = DevExpress.XtraBars.Accessible;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Represents a <see cref="DBarStaticItem"/> bar item's link.
  /// </summary>
  public class DBarStaticItemLink : BarStaticItemLink {
    /// <param name="links">A <see cref="BarItemLink">BarItemLink</see> collection owning the created link.</param>
    /// <param name="item">A <see cref="BarItem">BarItem</see> to be associated with the link.</param>
    /// <param name="linkedObject">An object a link refers to.</param>
    public DBarStaticItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
      : base(links, item, linkedObject, true) {
    }

    /// <summary>
    /// The accessible object's single child carries the item's Name, so the automation name does
    /// not change when the caption text changes.
    /// </summary>
    protected override DevExpress.Accessibility.BaseAccessible CreateAccessibleInstance()
    {
      return new StaticLinkUiAccessible(this);
    }
  }
}
