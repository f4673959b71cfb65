using System;

namespace Devart.Shell.Controls
{
	public delegate void CheckChangedEventHandler(object sender, CheckChangedEventArgs e);

	/// <summary>
	/// A row's check box of a CheckColumnGridView changed.
	/// </summary>
	public class CheckChangedEventArgs : EventArgs
	{
		public CheckChangedEventArgs(int rowHandle, bool isChecked)
		{
			RowHandle = rowHandle;
			Checked = isChecked;
		}

		public int RowHandle { get; }

		public bool Checked { get; }
	}
}
