using System.Linq;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The data comparison report dialog's choices: the format, and for each of HTML, Excel and CSV what it edits.
	/// </summary>
	public class DataComparisonReportMainViewModel
	{
		private static readonly ReportType[] Formats = { ReportType.Html, ReportType.Excel, ReportType.Csv };

		public DataComparisonReportMainViewModel(ComparisonReportOptionGroup options)
		{
			HtmlViewModel.Load(options);
			ExcelViewModel.Load(options);
			CsvViewModel.Load(options);
			// The stored format where the document offers it, else the first format it offers.
			ReportType = Formats.Contains(options.ReportType) && (options.EnabledReports & options.ReportType) != 0
				? options.ReportType
				: Formats.FirstOrDefault(f => (options.EnabledReports & f) != 0);
			if (ReportType == ReportType.None)
				ReportType = ReportType.Html;
		}

		public ReportType ReportType { get; set; }

		public DataComparisonReportHtmlViewModel HtmlViewModel { get; } = new DataComparisonReportHtmlViewModel();

		public DataComparisonReportExcelViewModel ExcelViewModel { get; } = new DataComparisonReportExcelViewModel();

		public DataComparisonReportCsvViewModel CsvViewModel { get; } = new DataComparisonReportCsvViewModel();

		/// <summary>
		/// What the chosen format edits.
		/// </summary>
		public DataComparisonReportViewModel Current
		{
			get
			{
				switch (ReportType)
				{
					case ReportType.Excel:
						return ExcelViewModel;
					case ReportType.Csv:
						return CsvViewModel;
					default:
						return HtmlViewModel;
				}
			}
		}
	}
}
