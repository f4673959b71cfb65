using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The scrolling panel of the product's screens: it fills the screen that adds it.
  /// </summary>
  public class DScrollableControl : XtraScrollableControl
  {
    public DScrollableControl()
    {
      Dock = DockStyle.Fill;
    }
  }
}
