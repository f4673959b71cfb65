/*
 * Returns the fixed texts of the dialog that writes a schema comparison report. These include its
 * title and file name field, and the check boxes that append a timestamp, add identical objects or
 * the synchronization script, and open the result. It also covers the buttons, the message for a
 * missing file name and the names of the four output formats.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Captions of the schema comparison report dialog.
	/// </summary>
	public static partial class CompareRes
	{
		public static string SchemaComparisonReportForm_this_Text
		{
			get { return "Schema Comparison Report"; }
		}

		public static string SchemaComparisonReportForm_lbPath_Text
		{
			get { return "File name:"; }
		}

		public static string SchemaComparisonReportForm_chkAppendTimestamp_Text
		{
			get { return "Append a timestamp to the file name"; }
		}

		public static string SchemaComparisonReportForm_chkIncludeIdentical_Text
		{
			get { return "Include identical objects"; }
		}

		public static string SchemaComparisonReportForm_chkIncludeSyncScript_Text
		{
			get { return "Include the synchronization script"; }
		}

		public static string SchemaComparisonReportForm_chkViewReport_Text
		{
			get { return "Open the report when it is generated"; }
		}

		public static string SchemaComparisonReportForm_btnGenerate_Text
		{
			get { return "&Generate"; }
		}

		public static string SchemaComparisonReportForm_btnCancel_Text
		{
			get { return "Cancel"; }
		}

		public static string SchemaComparisonReportForm_NoFile_Text
		{
			get { return "Name the file of the report."; }
		}

		/// <summary>
		/// These four getters return only the display names of the formats, from HTML to XML for
		/// Excel, as plain literals.
		/// </summary>
		public static string SchemaComparisonReportForm_Html_Text
		{
			get { return "HTML"; }
		}

		public static string SchemaComparisonReportForm_Excel_Text
		{
			get { return "Excel"; }
		}

		public static string SchemaComparisonReportForm_Xml_Text
		{
			get { return "XML"; }
		}

		public static string SchemaComparisonReportForm_XmlExcel_Text
		{
			get { return "XML for Excel"; }
		}
	}
}
