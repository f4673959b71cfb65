using DevExpress.XtraEditors;
using Devart.Windows.Forms.Drawing;
using Devart.Windows.Forms.Utils;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The toggle button of the product's screens: its image is an image resource and its tooltip a tooltip model.
  /// </summary>
  public class DCheckButton : CheckButton
  {
    private readonly System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
    private ToolTipModel toolTipModel;
    private ImageResource image;

    public DCheckButton()
    {
      AutoSize = true;
    }

    public new ImageResource Image
    {
      get { return image; }
      set
      {
        image = value;
        base.Image = value?.GetBitmap();
      }
    }

    public new ToolTipModel ToolTip
    {
      get { return toolTipModel; }
      set
      {
        toolTipModel = value;
        toolTip.SetToolTip(this, value?.Text);
        toolTip.ToolTipTitle = value?.Title ?? string.Empty;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        toolTip.Dispose();
      base.Dispose(disposing);
    }
  }
}
