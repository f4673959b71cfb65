using Devart.Shell;
using Devart.SytaTor.Compare.Report;
using Microsoft.Win32;

namespace Devart.SytaTor.Compare.ConsoleMode
{
	/// <summary>
	/// The report options a comparison's command line starts from: the formats its report dialog offers and the choices
	/// that dialog last saved.
	/// </summary>
	public class ComparisonReportFormatHelper
	{
		public ComparisonReportOptionGroup OptionGroup { get; private set; }

		public void Initialize(ComparisonType comparisonType)
		{
			bool schema = comparisonType == ComparisonType.Schema;
			OptionGroup = new ComparisonReportOptionGroup();
			OptionGroup.SetDefaults();
			OptionGroup.EnabledReports = schema ? ReportType.Html | ReportType.Excel | ReportType.Xml | ReportType.XmlForExcel : ReportType.Html | ReportType.Excel | ReportType.Csv;
			OptionGroup.IncludeObjects = schema ? ReportIncludeObjects.ComparisonData : ReportIncludeObjects.Diff;
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ServiceManager.Shell.GetRegistryRoot() + (schema ? @"Dialogs\SchemaComparisonReportForm" : @"Dialogs\DataComparisonReportForm")))
				OptionGroup.Load(key);
			OptionGroup.EnabledReports = schema ? ReportType.Html | ReportType.Excel | ReportType.Xml | ReportType.XmlForExcel : ReportType.Html | ReportType.Excel | ReportType.Csv;
		}

		/// <summary>
		/// The save dialog's filter for the report's format.
		/// </summary>
		public static string GetReportFileFilter(ComparisonReportOptionGroup optionGroup)
		{
			switch (optionGroup.ReportType)
			{
				case ReportType.Excel:
					return "Excel files (*.xls)|*.xls";
				case ReportType.Xml:
				case ReportType.XmlForExcel:
					return "XML files (*.xml)|*.xml";
				case ReportType.Csv:
					return "CSV files (*.csv)|*.csv";
				default:
					return "HTML files (*.html)|*.html";
			}
		}
	}
}
