using System;
using System.Data;

namespace Devart.SytaTor.DataExport
{
	/// <summary>
	/// A row about to be written; Action skips it or ends the export.
	/// </summary>
	public class RowExportingEventArgs : EventArgs
	{
		public RowExportingEventArgs(DataRow row, int rowIndex)
		{
			Row = row;
			RowIndex = rowIndex;
		}

		public DataRow Row { get; }

		public int RowIndex { get; }

		public RowExportAction Action { get; set; }
	}
}
