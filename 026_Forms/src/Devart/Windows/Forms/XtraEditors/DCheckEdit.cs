using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The check box of the product's screens: sizes itself to its caption.
  /// </summary>
  public class DCheckEdit : CheckEdit
  {
    public DCheckEdit()
    {
      AutoSize = true;
    }

    public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
    {
      return CheckBox.GetPreferredSize(proposedSize);
    }
  }
}
