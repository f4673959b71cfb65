using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.DataExport
{
	/// <summary>
	/// CSV as RFC 4180 has it: comma-separated, a value holding a comma, quote or line break put in quotes with its quotes
	/// doubled, CRLF line ends, UTF-8 with its byte order mark (so spreadsheet programs read it).
	/// </summary>
	public class DataExportCsv : IDataExportCsv
	{
		public DataTable DataSource { get; set; }

		public event EventHandler<RowExportingEventArgs> RowExporting;

		public int Export(Stream stream)
		{
			if (DataSource == null)
				throw new InvalidOperationException("No data source to export.");
			int written = 0;
			using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(true), 4096, true) { NewLine = "\r\n" })
			{
				writer.WriteLine(string.Join(",", DataSource.Columns.Cast<DataColumn>().Select(c => Quote(c.ColumnName))));
				for (int i = 0; i < DataSource.Rows.Count; i++)
				{
					DataRow row = DataSource.Rows[i];
					RowExportingEventArgs e = new RowExportingEventArgs(row, i);
					RowExporting?.Invoke(this, e);
					if (e.Action == RowExportAction.Cancel)
						break;
					if (e.Action == RowExportAction.Skip)
						continue;
					writer.WriteLine(string.Join(",", row.ItemArray.Select(v => Quote(v == null || v == DBNull.Value ? string.Empty : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)))));
					written++;
				}
			}
			return written;
		}

		private static string Quote(string value)
		{
			if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
				return value;
			return "\"" + value.Replace("\"", "\"\"") + "\"";
		}
	}
}
