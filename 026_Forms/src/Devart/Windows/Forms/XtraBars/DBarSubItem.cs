using DevExpress.XtraBars;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Represents a bar item that manipulates a <see cref="BarLinkContainerControl"/> when clicked.
  /// </summary>
  public class DBarSubItem : BarSubItem
  {
    #region Constructors

    ///<summary>
    /// Initializes a new instance of the <see cref="DBarSubItem"/> class.
    ///</summary>
    public DBarSubItem()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarSubItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/> and <paramref name="caption"/> text.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    /// <param name="caption">The item's <paramref name="caption"/> text.</param>
    public DBarSubItem(BarManager manager, string caption)
      : base(manager, caption)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarSubItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/>, <paramref name="caption"/> text, and array of bar items.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    /// <param name="caption">The item's <paramref name="caption"/> text.</param>
    /// <param name="items">Sub-items.</param>
    public DBarSubItem(BarManager manager, string caption, BarItem[] items)
      : base(manager, caption, items)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarSubItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/>, <paramref name="caption"/> text, and image <paramref name="imageIndex"/>.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    /// <param name="caption">The item's <paramref name="caption"/> text.</param>
    /// <param name="imageIndex">Index of the bar item <see cref="DevExpress.XtraBars.BarItem.Image">Image</see> in the collection.</param>
    public DBarSubItem(BarManager manager, string caption, int imageIndex)
      : base(manager, caption, imageIndex)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarSubItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/>, <paramref name="caption"/> text, image <paramref name="imageIndex"/>, and array of bar items.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    /// <param name="caption">The item's <paramref name="caption"/> text.</param>
    /// <param name="imageIndex">Index of the bar item <see cref="DevExpress.XtraBars.BarItem.Image">Image</see> in the collection.</param>
    /// <param name="items">Sub-items.</param>
    public DBarSubItem(BarManager manager, string caption, int imageIndex, BarItem[] items)
      : base(manager, caption, imageIndex, items)
    {
    }
    #endregion

    #region Methods
    /// <summary>
    /// Creates a new object of the <see cref="DBarSubItemLink">DBarSubItemLink</see> type.
    /// </summary>
    /// <param name="links">A <see cref="BarItemLink">BarItemLink</see> collection owning the created link.</param>
    /// <param name="item">A <see cref="BarItem">BarItem</see> to be associated with the link.</param>
    /// <param name="linkedObject">An object a link refers to.</param>
    /// <returns>A <see cref="BarItemLink">BarItemLink</see> descendant.</returns>
    protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
    {
      // Submenu links use DBarSubItemLink, which exposes the item's name and also names the popup
      // form in autotest mode.
      return new DBarSubItemLink(links, item, linkedObject);
    }
    #endregion
  }
}
