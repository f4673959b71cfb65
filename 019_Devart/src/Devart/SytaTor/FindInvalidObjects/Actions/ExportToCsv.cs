using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor.DataExport;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects.Actions
{
	/// <summary>
	/// Exports output of Search Invalid Objects analysis into CSV Text file.
	/// </summary>
	public static class ExportToCsv
	{
		/// <summary>
		/// Asynchronously exports output of Search Invalid Objects analysis into CSV Text file.
		/// </summary>
		/// <param name="container">Service container.</param>
		/// <param name="fileName">File name.</param>
		/// <param name="models">List of invalid objects.</param>
		/// <returns>Task to perform this operation.</returns>
		public static async Task ExportAsync(IIocContainer container, string fileName, System.Collections.Generic.IEnumerable<InvalidObjectModel> models)
		{
			// An empty result returns without creating the file, so no report file is written.
			if (models.Count() == 0)
			{
				return;
			}

			// I can't say why but exporting method doesn't count rows if it is not executed in separate thread.
			var cancellationToken = new CancellationTokenSource();
			// The export runs on a separate task; per the note above, run inline it does not count
			// rows. The token is never cancelled here, so every row is exported.
			await Task.Factory.StartNew(() => DoExport(container, cancellationToken.Token, fileName, ToDataTable(models)));
		}
		private static void DoExport(IIocContainer container, CancellationToken cancellationToken, string fileName, System.Data.DataTable dataSource)
		{
			IDataExportCsv exporter = container.Resolve<IDataExportCsv>();
			exporter.DataSource = dataSource;
			exporter.RowExporting += (sender, e) =>
			{
				if (cancellationToken.IsCancellationRequested)
				{
					e.Action = RowExportAction.Cancel;
				}
			};

			// FileMode.Create overwrites an existing report at the same path.
			using var fs = new FileStream(fileName, FileMode.Create);
			
			exporter.Export(fs);
		}

		private static System.Data.DataTable ToDataTable(System.Collections.Generic.IEnumerable<InvalidObjectModel> source)
		{
			var table = new System.Data.DataTable();
			table.Columns.Add("Type");
			table.Columns.Add("ObjectName");
			table.Columns.Add("InvalidReason");
			foreach (var item in source)
			{
				// Each error of an object becomes its own row, so an object with 3 errors gives 3
				// rows, and an object with no errors gives none.
				foreach (var error in item.Errors)
				{
					DataRow dataRow = table.NewRow();
					// The row is added to the table before its cells are filled; the values are
					// set by column index 0 to 2.
					table.Rows.Add(dataRow);
					dataRow[0] = item.Type;
					dataRow[1] = item.FullName;
					dataRow[2] = error.Message;
				}
			}
			return table;
		}
	}
}
