// Stand-in for DevExpress.XtraEditors.CheckButton (DevExpress WinForms is not served): a button that stays pushed;
// checking one button of a group (GroupIndex >= 0) unchecks the others of that group in the same parent.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class CheckButton : SimpleButton
	{
		private bool isChecked;

		public int GroupIndex { get; set; } = -1;

		public event EventHandler CheckedChanged;

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if (isChecked == value)
					return;
				isChecked = value;
				FlatStyle = isChecked ? FlatStyle.Flat : FlatStyle.Standard;
				if (isChecked && GroupIndex >= 0 && Parent != null)
				{
					foreach (Control control in Parent.Controls)
					{
						CheckButton other = control as CheckButton;
						if (other != null && other != this && other.GroupIndex == GroupIndex)
							other.Checked = false;
					}
				}
				CheckedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected override void OnClick(EventArgs e)
		{
			Checked = GroupIndex >= 0 || !Checked;
			base.OnClick(e);
		}
	}
}
