/*
 * Subclasses the DevExpress Bar, either unattached or created for a given bar manager.
 */
using DevExpress.XtraBars;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  /// The product's toolbar.
  /// </summary>
  public class DBar : Bar
  {
    public DBar()
    {
    }

    /// <summary>
    /// The base constructor gets an empty string as the bar's name.
    /// </summary>
    public DBar(BarManager manager)
      : base(manager, string.Empty)
    {
    }
  }
}
