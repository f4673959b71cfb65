using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// A caption that heads a group of controls on a page.
  /// </summary>
  public class DSeparator : LabelControl
  {
    public DSeparator(string text)
      : this(text, HorzAlignment.Default)
    {
    }

    public DSeparator(string text, HorzAlignment alignment)
    {
      Text = text;
      Alignment = alignment;
      AutoSize = true;
    }

    /// <summary>
    /// A line across its cell (or down it) with no caption.
    /// </summary>
    public DSeparator(LabelLineOrientation orientation)
      : this(string.Empty, HorzAlignment.Default)
    {
      LineOrientation = orientation;
      LineVisible = true;
      AutoSize = false;
      Height = 2;
      Dock = System.Windows.Forms.DockStyle.Fill;
    }

    public HorzAlignment Alignment { get; set; }
  }
}
