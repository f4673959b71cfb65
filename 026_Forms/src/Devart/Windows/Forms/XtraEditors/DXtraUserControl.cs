using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The user control of the product's screens: holds the components (binders, tooltips, bar managers) its children
  /// create and disposes them with itself.
  /// </summary>
  public class DXtraUserControl : XtraUserControl
  {
    private readonly Container components = new Container();

    protected IContainer Components
    {
      get { return components; }
    }

    /// <summary>
    /// Called when the look of the screens (skin, palette) changes; derived screens restyle themselves.
    /// </summary>
    protected virtual void OnLookAndFeelChanged()
    {
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        components.Dispose();
      base.Dispose(disposing);
    }
  }
}
