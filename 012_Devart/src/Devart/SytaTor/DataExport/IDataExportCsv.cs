using System;
using System.Data;
using System.IO;

namespace Devart.SytaTor.DataExport
{
	/// <summary>
	/// Writes a table as CSV: a header of the column names, then a line a row.
	/// </summary>
	public interface IDataExportCsv
	{
		DataTable DataSource { get; set; }

		event EventHandler<RowExportingEventArgs> RowExporting;

		/// <summary>
		/// The number of rows written.
		/// </summary>
		int Export(Stream stream);
	}
}
