// Stand-in for DevExpress.Utils.Behaviors.Common.ProcessCellEventArgs (DevExpress WinForms is not served):
// names the record a behaviour works on.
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
	}
}
