using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The HTML report of a data comparison: both sides, and for each table its state and the count
	/// of each kind of row; the differing rows of each table follow, source and target values side by
	/// side.
	/// </summary>
	public class DataComparisonHtmlReportRenderer : IReportRenderer
	{
		private readonly ComparisonReportOptionGroup options;
		private readonly IStorageComparison comparison;

		public DataComparisonHtmlReportRenderer(ComparisonReportOptionGroup options, IStorageComparison comparison)
		{
			this.options = options;
			this.comparison = comparison;
			ReportPath = options.GetReportPath(".html", DateTime.Now);
		}

		public string ReportPath { get; }

		public void Render()
		{
			if (comparison.Result == null)
				throw new InvalidOperationException("The comparison has not run.");
			StringBuilder html = new StringBuilder();
			string title = string.Format("Data comparison: {0} and {1}", comparison.SourceProvider?.SchemaName, comparison.TargetProvider?.SchemaName);
			html.AppendLine("<!DOCTYPE html>").AppendLine("<html><head><meta charset=\"utf-8\"><title>" + Encode(title) + "</title>");
			html.AppendLine("<style>body{font-family:sans-serif}table{border-collapse:collapse}td,th{border:1px solid #999;padding:2px 6px}.d{background:#fdd}</style></head><body>");
			html.AppendLine("<h1>" + Encode(title) + "</h1>");
			html.AppendLine("<table><tr><th>Table</th><th>State</th><th>Equal</th><th>Different</th><th>Only in source</th><th>Only in target</th></tr>");
			foreach (DataComparisonObject table in comparison.Result.ComparisonObjects.OfType<DataComparisonObject>().Where(t => options.IncludeIdenticalObjects || t.State != ComparisonState.Equal))
			{
				html.AppendLine("<tr><td>" + Encode(table.Name) + "</td><td>" + CompareUtils.GetComparisonStateName(table.State) + "</td><td>" + table.GetRecordsCount(ComparisonState.Equal) + "</td><td>" + table.GetRecordsCount(ComparisonState.Different)
					+ "</td><td>" + table.GetRecordsCount(ComparisonState.Source) + "</td><td>" + table.GetRecordsCount(ComparisonState.Target) + "</td></tr>");
			}
			html.AppendLine("</table>");
			foreach (DataComparisonObject table in comparison.Result.ComparisonObjects.OfType<DataComparisonObject>().Where(t => t.State == ComparisonState.Different))
			{
				html.AppendLine("<h2>" + Encode(table.Name) + "</h2><table><tr><th>Row</th>" + string.Concat(table.Columns.Select(c => "<th>" + Encode(c) + "</th>")) + "</tr>");
				foreach (DataRecordComparison record in table.Records.Where(r => r.State != ComparisonState.Equal))
				{
					if (record.SourceValues != null)
						html.AppendLine(Row(record.State == ComparisonState.Different ? "Source" : "Only in source", record.SourceValues, record));
					if (record.TargetValues != null)
						html.AppendLine(Row(record.State == ComparisonState.Different ? "Target" : "Only in target", record.TargetValues, record));
				}
				html.AppendLine("</table>");
			}
			html.AppendLine("</body></html>");
			File.WriteAllText(ReportPath, html.ToString(), new UTF8Encoding(false));
		}

		private static string Row(string side, object[] values, DataRecordComparison record)
		{
			return "<tr><td>" + side + "</td>" + string.Concat(values.Select((v, i) => (record.DifferentColumns.Contains(i) ? "<td class=\"d\">" : "<td>") + Encode(Format(v)) + "</td>")) + "</tr>";
		}

		private static string Format(object value)
		{
			if (value == null || value is DBNull)
				return "NULL";
			if (value is byte[] bytes)
				return "0x" + BitConverter.ToString(bytes).Replace("-", string.Empty);
			return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		private static string Encode(string text)
		{
			return WebUtility.HtmlEncode(text ?? string.Empty);
		}
	}
}
