namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The XML-for-Excel report of a MySQL schema comparison: the Excel report's Excel 2003 XML workbook (SpreadsheetML)
	/// in a .xml file.
	/// </summary>
	public class MySqlSchemaComparisonXmlForExcelReportRenderer : MySqlSchemaComparisonXlsReportRenderer
	{
		public MySqlSchemaComparisonXmlForExcelReportRenderer(ComparisonReportOptionGroup options, IStorageComparison comparison)
			: base(options, comparison, ".xml")
		{
		}
	}
}
