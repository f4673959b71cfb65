using System;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The Excel report of a MySQL schema comparison: the objects as an Excel 2003 XML workbook in a
	/// .xls file (Excel opens it as a workbook).
	/// </summary>
	public class MySqlSchemaComparisonXlsReportRenderer : IReportRenderer
	{
		private readonly ComparisonReportOptionGroup options;
		private readonly IStorageComparison comparison;

		public MySqlSchemaComparisonXlsReportRenderer(ComparisonReportOptionGroup options, IStorageComparison comparison)
			: this(options, comparison, ".xls")
		{
		}

		/// <summary>
		/// The same workbook in a file of the extension given.
		/// </summary>
		protected MySqlSchemaComparisonXlsReportRenderer(ComparisonReportOptionGroup options, IStorageComparison comparison, string extension)
		{
			this.options = options;
			this.comparison = comparison;
			ReportPath = options.GetReportPath(extension, DateTime.Now);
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
