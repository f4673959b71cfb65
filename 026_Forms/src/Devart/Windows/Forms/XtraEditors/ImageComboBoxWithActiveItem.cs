using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// An image combo box whose value is one of its items: a value it does not list yet is added first. Its active
  /// item (the last entry, such as "New...") runs ActiveItemPressed instead of becoming the value.
  /// </summary>
  public class ImageComboBoxWithActiveItem : ImageComboBoxEdit
  {
    public event EventHandler<ActiveItemPressedEventArgs> ActiveItemPressed;

    public bool UseBinding { get; set; }

    public bool CanBeEmpty { get; set; }

    public bool ClearOnActiveItem { get; set; }

    public bool Initialized { get; set; }

    /// <summary>The user picked the active item.</summary>
    public void PressActiveItem()
    {
      ActiveItemPressed?.Invoke(this, new ActiveItemPressedEventArgs());
    }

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
