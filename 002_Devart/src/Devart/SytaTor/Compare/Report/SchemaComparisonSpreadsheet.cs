/*
 * Writes a schema comparison as a single-sheet SpreadsheetML workbook. It uses the same filter and
 * sort order as the XML report. WriteRow is also used by the data comparison workbook, so every
 * cell in both reports is written as text.
 */
using System.Linq;
using System.Text;
using System.Xml;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// A schema comparison as an Excel 2003 XML workbook (SpreadsheetML): one sheet, a row for each
	/// object the report options include (type, name, state, operation, both definitions).
	/// </summary>
	internal static class SchemaComparisonSpreadsheet
	{
		internal const string Ss = "urn:schemas-microsoft-com:office:spreadsheet";

		public static void Write(string path, ComparisonReportOptionGroup options, IStorageComparison comparison)
		{
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
			using (XmlWriter writer = XmlWriter.Create(path, settings))
			{
				writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
				writer.WriteStartElement("Workbook", Ss);
				writer.WriteAttributeString("xmlns", "ss", null, Ss);
				writer.WriteStartElement("Worksheet", Ss);
				writer.WriteAttributeString("Name", Ss, "Schema Comparison");
				writer.WriteStartElement("Table", Ss);
				WriteRow(writer, "Type", "Name", "State", "Operation", "Source", "Target");
				foreach (IComparisonObject obj in comparison.Result.ComparisonObjects.Where(options.Includes).OrderBy(o => o.State).ThenBy(o => o.ObjectType).ThenBy(o => o.Name))
				{
					ISchemaComparisonObject schemaObject = obj as ISchemaComparisonObject;
					// For objects that are not schema objects, the operation is written as Nothing
					// and the two definition cells are left empty.
					SyncActions operation = (obj as SchemaComparisonObject)?.Operation ?? SyncActions.Nothing;
					WriteRow(writer, obj.ObjectType, obj.Name, CompareUtils.GetComparisonStateName(obj.State), CompareUtils.GetOperationName(operation), schemaObject?.SourceText, schemaObject?.TargetText);
				}
				// These three calls close Table, Worksheet and Workbook, in that order.
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Every cell is typed as String, including numbers, and a null cell becomes an empty cell.
		/// </summary>
		internal static void WriteRow(XmlWriter writer, params string[] cells)
		{
			writer.WriteStartElement("Row", Ss);
			foreach (string cell in cells)
			{
				writer.WriteStartElement("Cell", Ss);
				writer.WriteStartElement("Data", Ss);
				writer.WriteAttributeString("Type", Ss, "String");
				writer.WriteString(cell ?? string.Empty);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
