using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The product's button edit: a text box with one button, as the designer makes it.
  /// </summary>
  public class DButtonEdit : ButtonEdit
  {
    public DButtonEdit()
    {
      Properties.Buttons.Add(new EditorButton());
    }
  }
}
