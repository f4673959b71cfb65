namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The CSV data report: a folder that gets a file for each table listed.
	/// </summary>
	public class DataComparisonReportCsvViewModel : DataComparisonReportViewModel
	{
		private string directory = string.Empty;

		/// <summary>
		/// The report's folder (the option page binds this spelling).
		/// </summary>
		public string Dirictory
		{
			get { return directory; }
			set
			{
				directory = value ?? string.Empty;
				OnPropertyChanged(nameof(Dirictory));
			}
		}

		public override string ReportPath
		{
			get { return directory; }
		}

		public override string Extension
		{
			get { return string.Empty; }
		}

		public override void Load(ComparisonReportOptionGroup options)
		{
			base.Load(options);
			directory = WithExtension(options.FilePath);
		}
	}
}
