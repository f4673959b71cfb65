// Stand-in for DevExpress.XtraEditors.Controls.CloseUpEventArgs (DevExpress WinForms is not served): the value an editor's
// drop-down closes with, and whether the editor takes it.
using System;

namespace DevExpress.XtraEditors.Controls
{
	public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

	public class CloseUpEventArgs : EventArgs
	{
		public CloseUpEventArgs(object value, bool acceptValue)
		{
			Value = value;
			AcceptValue = acceptValue;
		}

		public object Value { get; set; }

		public bool AcceptValue { get; set; }
	}
}
