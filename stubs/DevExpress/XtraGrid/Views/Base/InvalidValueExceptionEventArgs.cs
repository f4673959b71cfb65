// Stand-in for DevExpress.XtraGrid.Views.Base.InvalidValueExceptionEventArgs (DevExpress WinForms is not served): a
// cell's new value was refused; ErrorText is what the grid shows.
using System;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraGrid.Views.Base
{
	public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

	public class InvalidValueExceptionEventArgs : EventArgs
	{
		public InvalidValueExceptionEventArgs(Exception exception, object value)
		{
			Exception = exception;
			Value = value;
			ErrorText = exception?.Message;
		}

		public Exception Exception { get; }

		public object Value { get; }

		public string ErrorText { get; set; }

		public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
	}
}
