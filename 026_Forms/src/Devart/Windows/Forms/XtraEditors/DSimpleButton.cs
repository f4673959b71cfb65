using DevExpress.XtraEditors;
using Devart.Windows.Forms.Utils;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The button of the product's screens: sizes itself to its text and image; its tooltip is a tooltip model.
  /// </summary>
  public class DSimpleButton : SimpleButton
  {
    private readonly System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
    private ToolTipModel toolTipModel;

    public DSimpleButton()
    {
      AutoSize = true;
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
