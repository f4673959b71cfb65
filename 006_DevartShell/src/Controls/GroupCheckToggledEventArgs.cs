using System;

namespace Devart.Shell.Controls
{
	public delegate void GroupCheckToggledEventHandler(object sender, GroupCheckToggledEventArgs e);

	/// <summary>
	/// The check box of a group row (or the column header) of a CheckColumnGridView checks or clears its rows at once.
	/// </summary>
	public class GroupCheckToggledEventArgs : EventArgs
	{
		public GroupCheckToggledEventArgs(int groupRowHandle, bool isChecked)
		{
			GroupRowHandle = groupRowHandle;
			Checked = isChecked;
		}

		public int GroupRowHandle { get; }

		public bool Checked { get; }

		/// <summary>
		/// The check column whose boxes were toggled; null when the view has one.
		/// </summary>
		public DevExpress.XtraGrid.Columns.GridColumn Column { get; set; }
	}
}
