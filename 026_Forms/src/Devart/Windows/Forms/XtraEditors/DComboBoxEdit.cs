using System.Drawing;
using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The combo box of the product's screens: asks its layout for PreferredWidth when one is given.
  /// </summary>
  public class DComboBoxEdit : ComboBoxEdit
  {
    public int PreferredWidth { get; set; }

    public override Size GetPreferredSize(Size proposedSize)
    {
      Size size = base.GetPreferredSize(proposedSize);
      return PreferredWidth > 0 ? new Size(PreferredWidth, size.Height) : size;
    }
  }
}
