using System;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The XML-for-Excel report of a MySQL schema comparison: the objects as an Excel 2003 XML
	/// workbook (SpreadsheetML).
	/// </summary>
	public class MySqlSchemaComparisonXmlForExcelReportRenderer : IReportRenderer
	{
		private readonly ComparisonReportOptionGroup options;
		private readonly IStorageComparison comparison;

		public MySqlSchemaComparisonXmlForExcelReportRenderer(ComparisonReportOptionGroup options, IStorageComparison comparison)
		{
			this.options = options;
			this.comparison = comparison;
			ReportPath = options.GetReportPath(".xml", DateTime.Now);
		}

		public string ReportPath { get; }

		public void Render()
		{
			if (comparison.Result == null)
				throw new InvalidOperationException("The comparison has not run.");
			SchemaComparisonSpreadsheet.Write(ReportPath, options, comparison);
		}
	}
}
