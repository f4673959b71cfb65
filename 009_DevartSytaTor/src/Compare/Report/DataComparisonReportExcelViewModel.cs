namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The Excel data report: its file, and what it tells of the tables that differ (the number of differences of
	/// each column, their records, of those only the columns that differ).
	/// </summary>
	public class DataComparisonReportExcelViewModel : DataComparisonReportViewModel
	{
		private string fileName = string.Empty;
		private bool showNumberOfDifferencesPerColumn;
		private bool includeActualDataRecordsForDiffObjects;
		private bool hideUnmodifiedObjects;

		public string FileName
		{
			get { return fileName; }
			set
			{
				fileName = value ?? string.Empty;
				OnPropertyChanged(nameof(FileName));
			}
		}

		public bool ShowNumberOfDifferencesPerColumn
		{
			get { return showNumberOfDifferencesPerColumn; }
			set
			{
				showNumberOfDifferencesPerColumn = value;
				OnPropertyChanged(nameof(ShowNumberOfDifferencesPerColumn));
			}
		}

		public bool IncludeActualDataRecordsForDiffObjects
		{
			get { return includeActualDataRecordsForDiffObjects; }
			set
			{
				includeActualDataRecordsForDiffObjects = value;
				OnPropertyChanged(nameof(IncludeActualDataRecordsForDiffObjects));
				OnPropertyChanged(nameof(HideUnmodifiedObjectsEnabled));
			}
		}

		public bool HideUnmodifiedObjects
		{
			get { return hideUnmodifiedObjects; }
			set
			{
				hideUnmodifiedObjects = value;
				OnPropertyChanged(nameof(HideUnmodifiedObjects));
			}
		}

		/// <summary>
		/// Columns are hidden only from the records the report holds.
		/// </summary>
		public bool HideUnmodifiedObjectsEnabled
		{
			get { return includeActualDataRecordsForDiffObjects; }
		}

		public override string ReportPath
		{
			get { return fileName; }
		}

		public override string Extension
		{
			get { return ".xls"; }
		}

		public override void Load(ComparisonReportOptionGroup options)
		{
			base.Load(options);
			fileName = WithExtension(options.FilePath);
			showNumberOfDifferencesPerColumn = options.DifferentPerColumns;
			includeActualDataRecordsForDiffObjects = options.IncludeObjectsData;
			hideUnmodifiedObjects = options.HideUnmodifiedColumns;
		}

		public override void Apply(ComparisonReportOptionGroup options)
		{
			base.Apply(options);
			options.DifferentPerColumns = showNumberOfDifferencesPerColumn;
			options.IncludeObjectsData = includeActualDataRecordsForDiffObjects;
			options.HideUnmodifiedColumns = includeActualDataRecordsForDiffObjects && hideUnmodifiedObjects;
		}
	}
}
