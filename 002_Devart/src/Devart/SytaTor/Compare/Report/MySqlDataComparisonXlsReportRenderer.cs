/*
 * Writes an Excel 2003 XML workbook for a MySQL data comparison. A DataComparisonReportContent
 * built from the options, comparison, serializer and DML generator provides the tables, the
 * per-column counts, the differing records and the formatted values. Render writes the summary
 * sheet, then the per-column sheet if the options ask for it, then a sheet for each differing
 * table. One set of names, ignoring case, keeps every sheet name in the workbook unique.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The Excel report of a MySQL data comparison: an Excel 2003 XML workbook in a .xls file. Its first sheet lists the
	/// tables the options list with the count of each kind of row; as the options say, a sheet gives the number of
	/// differences of each column of the tables that differ, and a sheet for each such table its differing rows.
	/// </summary>
	public class MySqlDataComparisonXlsReportRenderer : IReportRenderer
	{
		private const string Ss = SchemaComparisonSpreadsheet.Ss;

		private readonly ComparisonReportOptionGroup options;
		private readonly DataComparisonReportContent content;

		public MySqlDataComparisonXlsReportRenderer(ComparisonReportOptionGroup options, IStorageComparison comparison, IDataSerializer serializer, IDmlGenerator generator)
		{
			this.options = options;
			content = new DataComparisonReportContent(options, comparison, serializer, generator);
			// The path is fixed once, from the time the object is made, so every call to Render
			// writes the same file.
			ReportPath = options.GetReportPath(".xls", DateTime.Now);
		}

		public string ReportPath { get; }

		public void Render()
		{
			IList<DataComparisonObject> tables = content.GetTables();
			List<DataComparisonObject> different = tables.Where(t => t.State == ComparisonState.Different).ToList();
			HashSet<string> sheetNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			// No byte-order mark is written at the start of the UTF-8 file.
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
			using (XmlWriter writer = XmlWriter.Create(ReportPath, settings))
			{
				// This processing instruction marks the XML as a workbook, so Excel opens it as a
				// spreadsheet.
				writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
				writer.WriteStartElement("Workbook", Ss);
				// Declaring the ss prefix on the root element makes every attribute written in the
				// Ss namespace come out as ss:Name or ss:Type.
				writer.WriteAttributeString("xmlns", "ss", null, Ss);
				StartSheet(writer, SheetName("Data Comparison", sheetNames));
				SchemaComparisonSpreadsheet.WriteRow(writer, "Table", "State", "Equal", "Different", "Only in source", "Only in target");
				foreach (DataComparisonObject table in tables)
				{
					SchemaComparisonSpreadsheet.WriteRow(writer, table.Name, CompareUtils.GetComparisonStateName(table.State), Count(table, ComparisonState.Equal), Count(table, ComparisonState.Different),
						Count(table, ComparisonState.Source), Count(table, ComparisonState.Target));
				}
				EndSheet(writer);
				if (options.DifferentPerColumns)
				{
					StartSheet(writer, SheetName("Differences per column", sheetNames));
					SchemaComparisonSpreadsheet.WriteRow(writer, "Table", "Column", "Differences");
					foreach (DataComparisonObject table in different)
					{
						// The counts line up with table.Columns by index, so counts[i] belongs to
						// the column at index i.
						int[] counts = content.GetDifferencesPerColumn(table);
						for (int i = 0; i < counts.Length; i++)
							SchemaComparisonSpreadsheet.WriteRow(writer, table.Name, table.Columns[i], counts[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
					}
					EndSheet(writer);
				}
				if (options.IncludeObjectsData)
				{
					foreach (DataComparisonObject table in different)
					{
						// Column indexes chosen for the table. The same list is used for the
						// header row and for every data row, so the cells stay under the right
						// headings.
						IList<int> columns = content.GetColumns(table);
						StartSheet(writer, SheetName(table.Name, sheetNames));
						SchemaComparisonSpreadsheet.WriteRow(writer, new[] { "Row" }.Concat(columns.Select(c => table.Columns[c])).ToArray());
						foreach (DataRecordComparison record in content.GetDifferentRecords(table))
						{
							// A record gives one row for each side that has values, so a record
							// with values on both sides takes two rows and a one-sided record
							// takes one.
							if (record.SourceValues != null)
								SchemaComparisonSpreadsheet.WriteRow(writer, Line(record, true, record.SourceValues, columns));
							if (record.TargetValues != null)
								SchemaComparisonSpreadsheet.WriteRow(writer, Line(record, false, record.TargetValues, columns));
						}
						EndSheet(writer);
					}
				}
				writer.WriteEndElement();
			}
		}

		private string[] Line(DataRecordComparison record, bool source, object[] values, IList<int> columns)
		{
			// The first cell is the record's label for that side; the other cells are the
			// formatted values of the chosen columns.
			return new[] { DataComparisonReportContent.GetLineName(record, source) }.Concat(columns.Select(c => content.FormatValue(values[c]))).ToArray();
		}

		private static string Count(DataComparisonObject table, ComparisonState state)
		{
			// The number is written as text in invariant form.
			return table.GetRecordsCount(state).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		private static void StartSheet(XmlWriter writer, string name)
		{
			writer.WriteStartElement("Worksheet", Ss);
			// Written in the Ss namespace, so it becomes the ss:Name attribute that SpreadsheetML
			// reads.
			writer.WriteAttributeString("Name", Ss, name);
			writer.WriteStartElement("Table", Ss);
		}

		private static void EndSheet(XmlWriter writer)
		{
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		/// <summary>
		/// A sheet's name as Excel takes it (at most 31 characters, none of : \ / ? * [ ]), unique in the workbook.
		/// </summary>
		private static string SheetName(string name, HashSet<string> taken)
		{
			// For example, "a/b" becomes "a_b". If a name is already taken, the loop tries " (2)",
			// " (3)" and so on, cutting the name short so the result still fits in 31 characters.
			// A second "Data Comparison" becomes "Data Comparison (2)".
			string clean = new string(name.Select(c => ":\\/?*[]".IndexOf(c) >= 0 ? '_' : c).ToArray());
			clean = clean.Length > 31 ? clean.Substring(0, 31) : clean;
			string unique = clean;
			for (int i = 2; !taken.Add(unique); i++)
			{
				string suffix = " (" + i + ")";
				unique = (clean.Length + suffix.Length > 31 ? clean.Substring(0, 31 - suffix.Length) : clean) + suffix;
			}
			return unique;
		}
	}
}
