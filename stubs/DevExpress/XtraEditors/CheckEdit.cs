// Stand-in for DevExpress.XtraEditors.CheckEdit (DevExpress WinForms is not served): the check box editor;
// CheckedChanged follows each change of the box's check state, grey to checked and checked to grey included (the
// editor raises it whenever its value changes, while Checked stays true for a grey box).
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class CheckEdit : BaseCheckEdit
	{
		private CheckState raisedState;

		public CheckEdit()
		{
			// Mono's box raises CheckedChanged alone when Checked is set and CheckStateChanged alone between checked and
			// grey, both when CheckState moves between checked and unchecked: each new state is told once.
			EventHandler changed = (sender, e) =>
			{
				if (CheckBox.CheckState == raisedState)
					return;
				raisedState = CheckBox.CheckState;
				CheckedChanged?.Invoke(this, EventArgs.Empty);
			};
			CheckBox.CheckedChanged += changed;
			CheckBox.CheckStateChanged += changed;
		}

		public event EventHandler CheckedChanged;
	}
}
