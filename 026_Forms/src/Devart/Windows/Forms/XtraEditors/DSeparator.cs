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
    /// A separator line across (or down) its cell.
    /// </summary>
    public DSeparator(LabelLineOrientation orientation)
    {
      LineOrientation = orientation;
      AutoSize = false;
      Height = 2;
      Dock = System.Windows.Forms.DockStyle.Fill;
    }

    public HorzAlignment Alignment { get; set; }

    public LabelLineOrientation LineOrientation { get; set; }
  }
}
