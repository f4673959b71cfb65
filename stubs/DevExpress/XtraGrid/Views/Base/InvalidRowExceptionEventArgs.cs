// Stand-in for DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs (DevExpress WinForms is not served): a row
// edit failed; ExceptionMode says whether the grid shows the error, throws it or ignores it.
using System;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraGrid.Views.Base
{
	public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);

	public class InvalidRowExceptionEventArgs : EventArgs
	{
		public InvalidRowExceptionEventArgs(Exception exception, int rowHandle)
		{
			Exception = exception;
			RowHandle = rowHandle;
		}

		public Exception Exception { get; }

		public int RowHandle { get; }

		public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
	}
}
