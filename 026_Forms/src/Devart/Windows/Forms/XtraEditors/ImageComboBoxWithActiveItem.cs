using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// An image combo box whose value is one of its items: a value it does not list yet is added first.
  /// </summary>
  public class ImageComboBoxWithActiveItem : ImageComboBoxEdit
  {
    public void SetValue(object value)
    {
      if (value != null && !ComboBox.Items.Contains(value))
      {
        Properties.Items.Add(new ImageComboBoxItem(value.ToString(), value, -1));
        RefreshItems();
      }
      EditValue = value;
    }
  }
}
