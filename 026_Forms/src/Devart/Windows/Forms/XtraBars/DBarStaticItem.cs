using DevExpress.XtraBars;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Represents a static bar item.
  /// </summary>
  public class DBarStaticItem : BarStaticItem {
    /// <summary>
    /// Initializes a new instance of the <see cref="BarStaticItem"/> class.
    /// </summary>
    public DBarStaticItem() { }

    /// <summary>
    /// Creates a new object of the <see cref="DBarStaticItemLink">DBarStaticItemLink</see> type.
    /// </summary>
    /// <param name="links">A <see cref="BarItemLink">BarItemLink</see> collection owning the created link.</param>
    /// <param name="item">A <see cref="BarItem">BarItem</see> to be associated with the link.</param>
    /// <param name="linkedObject">An object a link refers to.</param>
    /// <returns>A <see cref="BarItemLink">BarItemLink</see> descendant.</returns>
    protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject) {
      // Static item links use DBarStaticItemLink, which publishes the item's name to UI
      // automation.
      return new DBarStaticItemLink(links, item, linkedObject);
    }
  }
}
