// Stand-in for DevExpress.XtraGrid.Views.Base.RowEventArgs (DevExpress WinForms is not served): the row an event is about.
using System;

namespace DevExpress.XtraGrid.Views.Base
{
	public delegate void RowEventHandler(object sender, RowEventArgs e);

	public class RowEventArgs : EventArgs
	{
		public RowEventArgs(int rowHandle)
		{
			RowHandle = rowHandle;
		}

		public int RowHandle { get; }
	}
}
