namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The HTML data report: what the Excel report tells, and the comparison's options and the synchronization's
	/// warnings besides.
	/// </summary>
	public class DataComparisonReportHtmlViewModel : DataComparisonReportExcelViewModel
	{
		private bool includeComparisonSettings;
		private bool includeWarnings;
		private bool canIncludeComparisonSettings;

		/// <summary>
		/// The comparison's options in the report (the option page binds this spelling); only where the document
		/// offers them.
		/// </summary>
		public bool IncludeComparissionSettings
		{
			get { return includeComparisonSettings; }
			set
			{
				includeComparisonSettings = value && canIncludeComparisonSettings;
				OnPropertyChanged(nameof(IncludeComparissionSettings));
			}
		}

		public bool IncludeWarnings
		{
			get { return includeWarnings; }
			set
			{
				includeWarnings = value;
				OnPropertyChanged(nameof(IncludeWarnings));
			}
		}

		public override string Extension
		{
			get { return ".html"; }
		}

		public override void Load(ComparisonReportOptionGroup options)
		{
			base.Load(options);
			canIncludeComparisonSettings = options.CanIncludeComparisonSettings;
			includeComparisonSettings = options.IncludeComparisonSettings && canIncludeComparisonSettings;
			includeWarnings = options.IncludeWarnings;
		}

		public override void Apply(ComparisonReportOptionGroup options)
		{
			base.Apply(options);
			options.IncludeComparisonSettings = includeComparisonSettings;
			options.IncludeWarnings = includeWarnings;
		}
	}
}
