using System;
using System.Collections;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// An image combo box whose value is one of its items: a value it does not list yet is added first. Its active
  /// item (the last entry, such as "New...") runs ActiveItemPressed instead of becoming the value. With an ObjectsGetter
  /// the list is read from it when it drops down, Properties.ActiveItem listed last; choosing that keeps the value there was.
  /// </summary>
  public class ImageComboBoxWithActiveItem : ImageComboBoxEdit
  {
    private object lastValue;
    private bool pressing;

    public ImageComboBoxWithActiveItem()
    {
      ComboBox.DropDown += (sender, e) => ReadObjects(false);
      EditValueChanged += (sender, e) => OnValueChosen();
    }

    public event EventHandler<ActiveItemPressedEventArgs> ActiveItemPressed;

    public new RepositoryItemImageComboBoxWithActiveItem Properties => (RepositoryItemImageComboBoxWithActiveItem)base.Properties;

    protected override DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox CreateProperties() => new RepositoryItemImageComboBoxWithActiveItem();

    /// <summary>
    /// Gives the values to list (true: read them again from their source).
    /// </summary>
    public Func<bool, ICollection> ObjectsGetter { get; set; }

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

    private void ReadObjects(bool reload)
    {
      if (ObjectsGetter == null)
        return;
      Properties.Items.Clear();
      foreach (object value in ObjectsGetter(reload))
        Properties.Items.Add(new ImageComboBoxItem(Convert.ToString(value), value, -1));
      if (Properties.ActiveItem != null)
        Properties.Items.Add(new ImageComboBoxItem(Convert.ToString(Properties.ActiveItem), Properties.ActiveItem, -1));
      RefreshItems();
    }

    private void OnValueChosen()
    {
      if (pressing)
        return;
      if (Properties.ActiveItem == null || !Equals(EditValue, Properties.ActiveItem))
      {
        lastValue = EditValue;
        return;
      }
      pressing = true;
      try
      {
        EditValue = lastValue;
        PressActiveItem();
      }
      finally
      {
        pressing = false;
      }
    }
  }
}
