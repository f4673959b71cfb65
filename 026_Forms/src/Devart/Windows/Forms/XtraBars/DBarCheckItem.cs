using DevExpress.XtraBars;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Represents a bar check item.
  /// </summary>
  public class DBarCheckItem : BarCheckItem
  {
    #region Constructors

    ///<summary>
    /// Initializes a new instance of the <see cref="BarCheckItem"/> class.
    ///</summary>
    public DBarCheckItem()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BarCheckItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/>.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    public DBarCheckItem(BarManager manager)
      : base(manager)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarCheckItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/> and <paramref name="check"/> value.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    /// <param name="check"><see langword="true"/> to check the item; otherwise, <c>false</c>. </param>
    public DBarCheckItem(BarManager manager, bool check)
      : base(manager, check)
    {
    }
    #endregion

    #region Methods
    /// <summary>
    /// Creates a new object of the <see cref="DBarCheckItemLink">DBarCheckItemLink</see> type.
    /// </summary>
    /// <param name="links">A <see cref="BarItemLink">BarItemLink</see> collection owning the created link.</param>
    /// <param name="item">A <see cref="BarItem">BarItem</see> to be associated with the link.</param>
    /// <param name="linkedObject">An object a link refers to.</param>
    /// <returns>A <see cref="BarItemLink">BarItemLink</see> descendant.</returns>
    protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
    {
      // Check item links use DBarCheckItemLink, which publishes the item's name to UI automation.
      return new DBarCheckItemLink(links, item, linkedObject);
    }
    #endregion
  }
}
