// Stand-in for DevExpress.XtraEditors.CheckEdit (DevExpress WinForms is not served): the check box editor;
// CheckedChanged follows the check box.
using System;

namespace DevExpress.XtraEditors
{
	public class CheckEdit : BaseCheckEdit
	{
		public CheckEdit()
		{
			CheckBox.CheckedChanged += (sender, e) => CheckedChanged?.Invoke(this, EventArgs.Empty);
		}

		public event EventHandler CheckedChanged;
	}
}
