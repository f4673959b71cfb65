using DevExpress.XtraBars;
using Devart.Windows.Forms.Accessible;
using DevAccessible = DevExpress.XtraBars.Accessible;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Implements a base class encapsulating the functionality of <see cref="DBarEditItem"/> links.
  /// </summary>
  public class DBarEditItemLink : BarEditItemLink
  {
    #region Constructors

    /// <param name="links">A <see cref="BarItemLink">BarItemLink</see> collection owning the created link.</param>
    /// <param name="item">A <see cref="BarItem">BarItem</see> to be associated with the link.</param>
    /// <param name="linkedObject">An object a link refers to.</param>
    public DBarEditItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject) : base(links, item, linkedObject)
    {
    }
    #endregion

    /// <summary>
    /// The accessible object reads and writes the edit value only when the repository item is a
    /// text edit.
    /// </summary>
    protected override DevExpress.Accessibility.BaseAccessible CreateAccessibleInstance()
    {
      return new EditLinkUiAccessible(this);
    }
  }
}
