using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The image combo box of the product's screens: asks its layout for PreferredWidth when one is given (scaled with
  /// the screen), and is AutoSize then, so that a layout measures it by that width (Mono's table measures other
  /// controls by the size last set).
  /// </summary>
  public class DImageComboBoxEdit : ImageComboBoxEdit
  {
    private int preferredWidth;

    public int PreferredWidth
    {
      get { return preferredWidth; }
      set { preferredWidth = value; AutoSize = value > 0; }
    }

    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
      if ((specified & BoundsSpecified.Width) != 0)
        preferredWidth = (int)Math.Round(preferredWidth * factor.Width);
      base.ScaleControl(factor, specified);
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
      Size size = base.GetPreferredSize(proposedSize);
      return PreferredWidth > 0 ? new Size(PreferredWidth, size.Height) : size;
    }
  }
}
