// Stand-in for DevExpress.XtraEditors.Controls.ComboBoxItem (DevExpress WinForms is not served): an item of a combo box
// that shows its value; choosing it makes its value the editor's EditValue.
namespace DevExpress.XtraEditors.Controls
{
	public class ComboBoxItem
	{
		public ComboBoxItem(object value)
		{
			Value = value;
		}

		public object Value { get; set; }

		public override string ToString() => System.Convert.ToString(Value);
	}
}
