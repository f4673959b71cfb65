using System.ComponentModel;
using DevExpress.Utils;

namespace Devart.Windows.Forms.Utils
{
  /// <summary>
  /// The tooltip controller the library's bars and grids use.
  /// </summary>
  public class DToolTipController : ToolTipController
  {
    public DToolTipController()
    {
    }

    public DToolTipController(IContainer container)
      : base(container)
    {
    }

    /// <summary>
    /// How long a tooltip stays, in milliseconds.
    /// </summary>
    public int AutoPopDelay { get; set; } = 5000;
  }
}
