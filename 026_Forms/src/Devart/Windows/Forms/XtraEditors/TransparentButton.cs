using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// A flat image button of the product's tool bars; Pushed shows it pressed, as a toggle.
  /// </summary>
  public class TransparentButton : SimpleButton
  {
    private bool pushed;

    public TransparentButton()
    {
      FlatStyle = FlatStyle.Flat;
      FlatAppearance.BorderSize = 0;
    }

    public bool Pushed
    {
      get { return pushed; }
      set
      {
        pushed = value;
        FlatAppearance.BorderSize = pushed ? 1 : 0;
      }
    }
  }
}
