// Stand-in for DevExpress.Utils.Behaviors.Common.ProcessCellEventArgs (DevExpress WinForms is not served):
// names the record (and the field) a behaviour works on; a handler marks the cell disabled.
using System;

namespace DevExpress.Utils.Behaviors.Common
{
	public class ProcessCellEventArgs : EventArgs
	{
		public ProcessCellEventArgs(int recordId)
		{
			RecordId = recordId;
		}

		public int RecordId { get; }

		public string FieldName { get; set; }

		public bool Disabled { get; set; }
	}
}
