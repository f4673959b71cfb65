using DevExpress.XtraBars;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Represents a button with a large image either above a bar item caption or in place of it, used to invoke associated commands.
  /// </summary>
  public class DBarLargeButtonItem : BarLargeButtonItem
  {
    #region Constructors


    /// <summary>
    /// Initializes a new instance of the <see cref="BarLargeButtonItem"/> class.
    /// </summary>
    public DBarLargeButtonItem()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BarLargeButtonItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/> and <paramref name="caption"/> text.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    /// <param name="caption">The item's <paramref name="caption"/> text.</param>
    public DBarLargeButtonItem(BarManager manager, string caption)
      : base(manager, caption)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BarLargeButtonItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager">DevExpress.XtraBars.BarManager</see> and <paramref name="caption"/> text, and image <paramref name="imageIndex"/>.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem">DevExpress.XtraBars.BarItem</see> objects.</param>
    /// <param name="caption">The item's <paramref name="caption"/> text.</param>
    /// <param name="imageIndex">Index of the bar item <see cref="DevExpress.XtraBars.BarItem.Image">Image</see> in the collection.</param>
    public DBarLargeButtonItem(BarManager manager, string caption, int imageIndex)
      : base(manager, caption, imageIndex)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BarLargeButtonItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager">DevExpress.XtraBars.BarManager</see>, <paramref name="caption"/> text, image <paramref name="imageIndex"/>, and <see cref="DevExpress.XtraBars.BarShortcut">DevExpress.XtraBars.BarShortcut</see>.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem">DevExpress.XtraBars.BarItem</see> objects.</param>
    /// <param name="caption">The item's <paramref name="caption"/> text.</param>
    /// <param name="imageIndex">Index of the bar item <see cref="DevExpress.XtraBars.BarItem.Image">Image</see> in the collection.</param>
    /// <param name="shortcut">Keyboard shortcut that invokes the bar item's click event.</param>
    public DBarLargeButtonItem(BarManager manager, string caption, int imageIndex, BarShortcut shortcut)
      : base(manager, caption, imageIndex, shortcut)
    {
    }
    #endregion

    #region Methods

    /// <summary>
    /// Creates a new <see cref="DevExpress.XtraBars.BarLargeButtonItemLink"/>.
    /// </summary>
    /// <param name="links">The collection to which the new item belongs.</param>
    /// <param name="item">The container item.</param>
    /// <param name="linkedObject">The container item linked object.</param>
    /// <returns>A created <see cref="DevExpress.XtraBars.BarLargeButtonItemLink"/> object.</returns>
    protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
    {
      // Large button links use DBarLargeButtonItemLink, so they publish the same automation name
      // as ordinary buttons.
      return new DBarLargeButtonItemLink(links, item, linkedObject);
    }
    #endregion
  }
}
