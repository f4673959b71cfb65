using DevExpress.XtraBars;
using Devart.Windows.Forms.Accessible;
using DevAccessible = DevExpress.XtraBars.Accessible;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// Provides customization options of / access to a specific link associated with a <see cref="DBarLargeButtonItem"/>.
  /// </summary>
  public class DBarLargeButtonItemLink : BarLargeButtonItemLink
  {
    #region Constructors

    /// <param name="links">A <see cref="BarItemLink">BarItemLink</see> collection owning the created link.</param>
    /// <param name="item">A <see cref="BarItem">BarItem</see> to be associated with the link.</param>
    /// <param name="linkedObject">An object a link refers to.</param>
    public DBarLargeButtonItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
      : base(links, item, linkedObject)
    {
    }
    #endregion

    /// <summary>
    /// Large buttons reuse the button accessible object, so tests address them the same way as
    /// ordinary buttons.
    /// </summary>
    protected override DevExpress.Accessibility.BaseAccessible CreateAccessibleInstance()
    {
      return new ButtonLinkUiAccessible(this);
    }
  }
}
