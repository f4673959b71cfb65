using DevExpress.XtraEditors;
using Devart.Windows.Forms.Drawing;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The label of the product's screens: an image resource beside its text and a tooltip.
  /// </summary>
  public class DLabelControl : LabelControl
  {
    private ImageResource image;
    private readonly System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();

    public DLabelControl()
    {
    }

    /// <summary>
    /// True makes a label whose text wraps: its width is set by its container and its height follows the text.
    /// </summary>
    public DLabelControl(bool wrapText)
    {
      if (wrapText)
        AutoSizeMode = LabelAutoSizeMode.Vertical;
    }

    public ImageResource Image
    {
      get { return image; }
      set
      {
        image = value;
        Invalidate();
      }
    }

    public new string ToolTip
    {
      get { return toolTip.GetToolTip(this); }
      set { toolTip.SetToolTip(this, value); }
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
      base.OnPaint(e);
      System.Drawing.Image bitmap = image?.GetBitmap();
      if (bitmap != null)
        e.Graphics.DrawImage(bitmap, 0, (Height - bitmap.Height) / 2);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        toolTip.Dispose();
      base.Dispose(disposing);
    }
  }
}
