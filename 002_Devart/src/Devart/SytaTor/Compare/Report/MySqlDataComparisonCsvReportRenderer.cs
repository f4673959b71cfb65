using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The CSV report of a MySQL data comparison: a folder (the report path, with the time after its name where the
	/// options say) that gets Summary.csv, the tables the options list with the count of each kind of row, and for each
	/// of them that differs a file of its differing rows (the source and target lines of a different row one under the
	/// other).
	/// </summary>
	public class MySqlDataComparisonCsvReportRenderer : IReportRenderer
	{
		private readonly DataComparisonReportContent content;

		public MySqlDataComparisonCsvReportRenderer(ComparisonReportOptionGroup options, IStorageComparison comparison, IDataSerializer serializer, IDmlGenerator generator)
		{
			content = new DataComparisonReportContent(options, comparison, serializer, generator);
			ReportPath = options.GetReportPath(string.Empty, DateTime.Now);
		}

		/// <summary>
		/// The report's folder.
		/// </summary>
		public string ReportPath { get; }

		public void Render()
		{
			IList<DataComparisonObject> tables = content.GetTables();
			Directory.CreateDirectory(ReportPath);
			List<string[]> summary = new List<string[]> { new[] { "Table", "State", "Equal", "Different", "Only in source", "Only in target" } };
			summary.AddRange(tables.Select(t => new[] { t.Name, CompareUtils.GetComparisonStateName(t.State) }
				.Concat(new[] { ComparisonState.Equal, ComparisonState.Different, ComparisonState.Source, ComparisonState.Target }.Select(s => t.GetRecordsCount(s).ToString(System.Globalization.CultureInfo.InvariantCulture))).ToArray()));
			Write(Path.Combine(ReportPath, "Summary.csv"), summary);
			HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "Summary" };
			foreach (DataComparisonObject table in tables.Where(t => t.State == ComparisonState.Different))
			{
				IList<int> columns = content.GetColumns(table);
				List<string[]> lines = new List<string[]> { new[] { "Row" }.Concat(columns.Select(c => table.Columns[c])).ToArray() };
				foreach (DataRecordComparison record in content.GetDifferentRecords(table))
				{
					if (record.SourceValues != null)
						lines.Add(new[] { DataComparisonReportContent.GetLineName(record, true) }.Concat(columns.Select(c => content.FormatValue(record.SourceValues[c]))).ToArray());
					if (record.TargetValues != null)
						lines.Add(new[] { DataComparisonReportContent.GetLineName(record, false) }.Concat(columns.Select(c => content.FormatValue(record.TargetValues[c]))).ToArray());
				}
				Write(Path.Combine(ReportPath, FileName(table.Name, names) + ".csv"), lines);
			}
		}

		/// <summary>
		/// A table's file name: the characters no file name takes become "_", a name taken gets a number.
		/// </summary>
		private static string FileName(string name, HashSet<string> taken)
		{
			char[] invalid = Path.GetInvalidFileNameChars();
			string clean = new string(name.Select(c => Array.IndexOf(invalid, c) >= 0 ? '_' : c).ToArray());
			string unique = clean;
			for (int i = 2; !taken.Add(unique); i++)
				unique = clean + "_" + i;
			return unique;
		}

		private static void Write(string path, IEnumerable<string[]> lines)
		{
			StringBuilder text = new StringBuilder();
			foreach (string[] line in lines)
				text.Append(string.Join(",", line.Select(Quote))).Append("\r\n");
			File.WriteAllText(path, text.ToString(), new UTF8Encoding(true));
		}

		/// <summary>
		/// A field as CSV writes it: in quotes, with its quotes doubled, when it holds a comma, a quote or a line break.
		/// </summary>
		private static string Quote(string field)
		{
			return field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? field : "\"" + field.Replace("\"", "\"\"") + "\"";
		}
	}
}
