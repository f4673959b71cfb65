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

    /// <summary>
    /// The predefined glyph kind the button draws (Glyph: its image).
    /// </summary>
    public DevExpress.XtraEditors.Controls.ButtonPredefines Kind { get; set; }

    /// <summary>
    /// How the button acts (Check: it stays pushed, see Pushed).
    /// </summary>
    public DevExpress.XtraEditors.ViewInfo.CalcButtonType ButtonType { get; set; }

    /// <summary>
    /// The caption's colour; Empty takes the control's fore colour.
    /// </summary>
    public System.Drawing.Color TextColor
    {
      get { return ForeColor; }
      set { ForeColor = value.IsEmpty ? DefaultForeColor : value; }
    }

    /// <summary>
    /// Whether the parent shows through the button.
    /// </summary>
    public bool Transparent
    {
      get { return BackColor == System.Drawing.Color.Transparent; }
      set { BackColor = value ? System.Drawing.Color.Transparent : DefaultBackColor; }
    }
  }
}
