using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// A flat image button of the product's tool bars; Pushed shows it pressed, as a toggle.
  /// </summary>
  public class TransparentButton : CalculatorButton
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

    public CalcButtonType ButtonType { get; set; }

    private DevExpress.XtraEditors.Controls.ButtonPredefines kind;

    /// <summary>
    /// The predefined glyph the button shows: a close button shows a cross.
    /// </summary>
    public DevExpress.XtraEditors.Controls.ButtonPredefines Kind
    {
      get { return kind; }
      set
      {
        kind = value;
        if (value == DevExpress.XtraEditors.Controls.ButtonPredefines.Close)
          Text = "\u00D7";
      }
    }

    public ImageLocation ImageLocation
    {
      get { return ImageOptions.Location; }
      set { ImageOptions.Location = value; }
    }

    /// <summary>
    /// The text colour; empty: the control's own.
    /// </summary>
    public System.Drawing.Color TextColor
    {
      get { return ForeColor; }
      set { ForeColor = value; }
    }

    /// <summary>
    /// Drawn over its parent's background.
    /// </summary>
    public bool Transparent
    {
      get { return BackColor == System.Drawing.Color.Transparent; }
      set { BackColor = value ? System.Drawing.Color.Transparent : System.Drawing.SystemColors.Control; }
    }
  }
}
