using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The HTML report of a data comparison: both sides, and for each table the options list its state and the count
	/// of each kind of row; as the options say, the number of differences of each column, the differing rows of each
	/// table (source and target values side by side, of all columns or the key and the changed ones), the comparison's
	/// options and the tables that could not be compared.
	/// </summary>
	public class DataComparisonHtmlReportRenderer : IReportRenderer
	{
		private readonly ComparisonReportOptionGroup options;
		private readonly IStorageComparison comparison;
		private readonly DataComparisonReportContent content;

		public DataComparisonHtmlReportRenderer(ComparisonReportOptionGroup options, IStorageComparison comparison)
			: this(options, comparison, null, null)
		{
		}

		/// <summary>
		/// The report with the rows read through the serializer and the values written as the generator writes them.
		/// </summary>
		protected DataComparisonHtmlReportRenderer(ComparisonReportOptionGroup options, IStorageComparison comparison, IDataSerializer serializer, IDmlGenerator generator)
		{
			this.options = options;
			this.comparison = comparison;
			content = new DataComparisonReportContent(options, comparison, serializer, generator);
			ReportPath = options.GetReportPath(".html", DateTime.Now);
		}

		public string ReportPath { get; }

		public void Render()
		{
			IList<DataComparisonObject> tables = content.GetTables();
			StringBuilder html = new StringBuilder();
			string title = string.Format("Data comparison: {0} and {1}", comparison.SourceProvider?.SchemaName, comparison.TargetProvider?.SchemaName);
			html.AppendLine("<!DOCTYPE html>").AppendLine("<html><head><meta charset=\"utf-8\"><title>" + Encode(title) + "</title>");
			html.AppendLine("<style>body{font-family:sans-serif}table{border-collapse:collapse}td,th{border:1px solid #999;padding:2px 6px}.d{background:#fdd}</style></head><body>");
			html.AppendLine("<h1>" + Encode(title) + "</h1>");
			html.AppendLine("<table><tr><th>Table</th><th>State</th><th>Equal</th><th>Different</th><th>Only in source</th><th>Only in target</th></tr>");
			foreach (DataComparisonObject table in tables)
			{
				html.AppendLine("<tr><td>" + Encode(table.Name) + "</td><td>" + CompareUtils.GetComparisonStateName(table.State) + "</td><td>" + table.GetRecordsCount(ComparisonState.Equal) + "</td><td>" + table.GetRecordsCount(ComparisonState.Different)
					+ "</td><td>" + table.GetRecordsCount(ComparisonState.Source) + "</td><td>" + table.GetRecordsCount(ComparisonState.Target) + "</td></tr>");
			}
			html.AppendLine("</table>");
			foreach (DataComparisonObject table in tables.Where(t => t.State == ComparisonState.Different && (options.DifferentPerColumns || options.IncludeObjectsData)))
			{
				html.AppendLine("<h2>" + Encode(table.Name) + "</h2>");
				if (options.DifferentPerColumns)
				{
					int[] counts = content.GetDifferencesPerColumn(table);
					html.AppendLine("<table><tr><th>Column</th><th>Differences</th></tr>" + string.Concat(table.Columns.Select((c, i) => "<tr><td>" + Encode(c) + "</td><td>" + counts[i] + "</td></tr>")) + "</table>");
				}
				if (!options.IncludeObjectsData)
					continue;
				IList<int> columns = content.GetColumns(table);
				html.AppendLine("<table><tr><th>Row</th>" + string.Concat(columns.Select(c => "<th>" + Encode(table.Columns[c]) + "</th>")) + "</tr>");
				foreach (DataRecordComparison record in content.GetDifferentRecords(table))
				{
					if (record.SourceValues != null)
						html.AppendLine(Row(DataComparisonReportContent.GetLineName(record, true), record.SourceValues, record, columns));
					if (record.TargetValues != null)
						html.AppendLine(Row(DataComparisonReportContent.GetLineName(record, false), record.TargetValues, record, columns));
				}
				html.AppendLine("</table>");
			}
			AppendPairs(html, "Warnings", content.GetWarnings());
			AppendPairs(html, "Comparison options", content.GetSettings());
			html.AppendLine("</body></html>");
			File.WriteAllText(ReportPath, html.ToString(), new UTF8Encoding(false));
		}

		private string Row(string side, object[] values, DataRecordComparison record, IList<int> columns)
		{
			return "<tr><td>" + Encode(side) + "</td>" + string.Concat(columns.Select(i => (record.DifferentColumns.Contains(i) ? "<td class=\"d\">" : "<td>") + Encode(content.FormatValue(values[i])) + "</td>")) + "</tr>";
		}

		private static void AppendPairs(StringBuilder html, string caption, IList<KeyValuePair<string, string>> pairs)
		{
			if (pairs.Count == 0)
				return;
			html.AppendLine("<h2>" + Encode(caption) + "</h2><table>" + string.Concat(pairs.Select(p => "<tr><td>" + Encode(p.Key) + "</td><td>" + Encode(p.Value) + "</td></tr>")) + "</table>");
		}

		private static string Encode(string text)
		{
			return WebUtility.HtmlEncode(text ?? string.Empty);
		}
	}
}
