using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Represents a link to a repository item.
  /// </summary>
  public class DBarEditItem : BarEditItem
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarEditItem"/> class.
    /// </summary>
    public DBarEditItem()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarEditItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/>.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    public DBarEditItem(BarManager manager)
      : base(manager)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DBarEditItem"/> class with the specified <see cref="DevExpress.XtraBars.BarManager"/> and repository item.
    /// </summary>
    /// <param name="manager">Object manager containing a group of <see cref="DevExpress.XtraBars.BarItem"/> objects.</param>
    /// <param name="edit">A <see cref="RepositoryItem"/>, whose value is being edited.</param>
    public DBarEditItem(BarManager manager, RepositoryItem edit)
      : base(manager, edit)
    {
    }
    #endregion

    #region Methods

    /// <summary>
    /// Creates a new object of the <see cref="DBarEditItemLink">DBarEditItemLink</see> type.
    /// </summary>
    /// <param name="links">A <see cref="BarItemLink">BarItemLink</see> collection owning the created link.</param>
    /// <param name="item">A <see cref="BarItem">BarItem</see> to be associated with the link.</param>
    /// <param name="linkedObject">An object a link refers to.</param>
    /// <returns>A <see cref="BarItemLink">BarItemLink</see> descendant.</returns>
    protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
    {
      // Edit item links use DBarEditItemLink, whose accessible object exposes both the edit value
      // and the item's name.
      return new DBarEditItemLink(links, item, linkedObject);
    }
    #endregion
  }
}
