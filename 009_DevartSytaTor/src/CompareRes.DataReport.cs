/*
 * Supplies fixed English captions for the data comparison report dialog and its CSV, Excel and
 * HTML option pages. Many captions embed <b> tags and ampersands in the returned text. The
 * ampersand marks an access key, and the tags stay in the string for whatever control shows it.
 * The Excel and HTML pages have their own copies of the same texts, so either page can be reworded
 * on its own.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the data comparison report dialog and its option pages.
	/// </summary>
	public static partial class CompareRes
	{
		public static string DataComparisonReportForm_bar_Text
		{
			get { return "Tools"; }
		}

		public static string DataComparisonReportForm_btSaveCommandLine_Text
		{
			get { return "Save Command &Line..."; }
		}

		/// <summary>
		/// The dialog's Cancel and Generate captions use C and G as their access keys.
		/// </summary>
		public static string DataComparisonReportForm_btnCancel_Text
		{
			get { return "&Cancel"; }
		}

		public static string DataComparisonReportForm_btnGenerate_Text
		{
			get { return "&Generate"; }
		}

		public static string DataComparisonReportForm_btnTypeCsv_Caption
		{
			get { return "CSV"; }
		}

		public static string DataComparisonReportForm_btnTypeExcel_Caption
		{
			get { return "Excel"; }
		}

		public static string DataComparisonReportForm_btnTypeHtml_Caption
		{
			get { return "HTML"; }
		}

		public static string DataComparisonReportForm_pageCSV_Text
		{
			get { return "CSV"; }
		}

		public static string DataComparisonReportForm_pageExcel_Text
		{
			get { return "Excel"; }
		}

		public static string DataComparisonReportForm_pageHTML_Text
		{
			get { return "HTML"; }
		}

		public static string DataComparisonReportForm_this_Text
		{
			get { return "Comparison Report"; }
		}

		/// <summary>
		/// Message text for a report started without a path; it holds no placeholders.
		/// </summary>
		public static string DataComparisonReportForm_NoPath_Text
		{
			get { return "Specify where to write the report."; }
		}

		/// <summary>
		/// Composite format string: {0} takes the folder, so callers must pass the text through
		/// string.Format, and a literal brace in a reworded text would need doubling, as {{ or }}.
		/// </summary>
		public static string DataComparisonReportForm_NoFolder_Text
		{
			get { return "The folder {0} does not exist."; }
		}

		public static string DataCsvReportOptionsPage_chkAppendTimestamp_Properties_Caption
		{
			// The CSV page speaks of a folder and a folder name where the Excel and HTML pages say
			// file, as its Folder: path label does too.
			get { return "App&end <b>timestamp</b> to the folder name"; }
		}

		public static string DataCsvReportOptionsPage_chkViewReport_Properties_Caption
		{
			// Tags and ampersands nest here, with &V inside the bold span, so moving the ampersand
			// changes the access key and moving a tag changes what the tags wrap.
			get { return "<b>&View</b> report on the completion"; }
		}

		public static string DataCsvReportOptionsPage_lbAllowDataEditing_Text
		{
			get { return "Include"; }
		}

		public static string DataCsvReportOptionsPage_lbPath_Text
		{
			get { return "Folder:"; }
		}

		/// <summary>
		/// These three inclusion captions match the command-line choices for all, differing and
		/// selected objects; there is no filtered-objects caption among them.
		/// </summary>
		public static string DataCsvReportOptionsPage_rbIncludeAll_Properties_Caption
		{
			get { return "<b>&All</b> objects"; }
		}

		public static string DataCsvReportOptionsPage_rbIncludeObjectsWithDiff_Properties_Caption
		{
			get { return "Objects &with <b>differences</b>"; }
		}

		public static string DataCsvReportOptionsPage_rbIncludeSelected_Properties_Caption
		{
			get { return "Objects <b>&selected</b> for synchronization"; }
		}

		public static string DataExcelReportOptionsPage_chkAppendTimestamp_Properties_Caption
		{
			get { return "App&end <b>timestamp</b> to the file name"; }
		}

		/// <summary>
		/// From here the Excel page's captions repeat the HTML page's set word for word.
		/// </summary>
		public static string DataExcelReportOptionsPage_chkHideUnmodified_Properties_Caption
		{
			get { return "<b>&Hide unmodified</b> columns"; }
		}

		public static string DataExcelReportOptionsPage_chkIncludeActualData_Properties_Caption
		{
			get { return "Include <b>actual</b> &data records for different objects"; }
		}

		public static string DataExcelReportOptionsPage_chkShowNumberDiff_Properties_Caption
		{
			get { return "Show the <b>nu&mber</b> of differences for each column"; }
		}

		public static string DataExcelReportOptionsPage_chkViewReport_Properties_Caption
		{
			get { return "<b>&View</b> report on the completion"; }
		}

		public static string DataExcelReportOptionsPage_lbAllowDataEditing_Text
		{
			get { return "Include"; }
		}

		public static string DataExcelReportOptionsPage_lbPath_Text
		{
			get { return "File:"; }
		}

		/// <summary>
		/// A separator caption with no ampersand, so it takes no access key.
		/// </summary>
		public static string DataExcelReportOptionsPage_lblOptionsSeparator_Text
		{
			get { return "Options"; }
		}

		public static string DataExcelReportOptionsPage_rbIncludeAll_Properties_Caption
		{
			get { return "<b>&All</b> objects"; }
		}

		public static string DataExcelReportOptionsPage_rbIncludeObjectsWithDiff_Properties_Caption
		{
			get { return "Objects &with <b>differences</b>"; }
		}

		public static string DataExcelReportOptionsPage_rbIncludeSelected_Properties_Caption
		{
			get { return "Objects <b>&selected</b> for synchronization"; }
		}

		public static string DataHtmlReportOptionsPage_chkAppendTimestamp_Properties_Caption
		{
			get { return "App&end <b>timestamp</b> to the file name"; }
		}

		public static string DataHtmlReportOptionsPage_chkHideUnmodified_Properties_Caption
		{
			get { return "<b>&Hide unmodified</b> columns"; }
		}

		public static string DataHtmlReportOptionsPage_chkIncludeActualData_Properties_Caption
		{
			get { return "Include <b>actual</b> &data records for different objects"; }
		}

		public static string DataHtmlReportOptionsPage_chkShowNumberDiff_Properties_Caption
		{
			get { return "Show the <b>nu&mber</b> of differences for each column"; }
		}

		public static string DataHtmlReportOptionsPage_chkViewReport_Properties_Caption
		{
			get { return "<b>&View</b> report on the completion"; }
		}

		public static string DataHtmlReportOptionsPage_lbAllowDataEditing_Text
		{
			get { return "Include"; }
		}

		public static string DataHtmlReportOptionsPage_lbPath_Text
		{
			get { return "File:"; }
		}

		public static string DataHtmlReportOptionsPage_lblOptionsSeparator_Text
		{
			get { return "Options"; }
		}

		public static string DataHtmlReportOptionsPage_rbIncludeAll_Properties_Caption
		{
			get { return "<b>&All</b> objects"; }
		}

		public static string DataHtmlReportOptionsPage_rbIncludeObjectsWithDiff_Properties_Caption
		{
			get { return "Objects &with <b>differences</b>"; }
		}

		public static string DataHtmlReportOptionsPage_rbIncludeSelected_Properties_Caption
		{
			get { return "Objects <b>&selected</b> for synchronization"; }
		}

		/// <summary>
		/// These two captions belong to the HTML page only; the Excel page has no counterpart.
		/// </summary>
		public static string DataHtmlReportOptionsPage_chkCompareAndSyncOptions_Properties_Caption
		{
			get { return "<b>C&ompare and sync</b> options"; }
		}

		/// <summary>
		/// The access key is N, because the ampersand sits before the n of Warnings.
		/// </summary>
		public static string DataHtmlReportOptionsPage_chkWarnings_Properties_Caption
		{
			get { return "<b>War&nings</b>"; }
		}
	}
}
