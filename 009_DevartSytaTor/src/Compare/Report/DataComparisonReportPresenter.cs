using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// Between the data comparison report dialog and the report options: the dialog edits the view models made from
	/// the options; Validate tells (and shows) why the chosen format's report cannot be written; ApplyChanges writes
	/// the chosen format and its choices into the options.
	/// </summary>
	public class DataComparisonReportPresenter
	{
		private readonly ComparisonReportOptionGroup options;

		public DataComparisonReportPresenter(ComparisonReportOptionGroup options)
		{
			this.options = options;
			MainViewModel = new DataComparisonReportMainViewModel(options);
		}

		public DataComparisonReportMainViewModel MainViewModel { get; }

		public bool Validate()
		{
			string error = MainViewModel.Current.Validate();
			if (error == null)
				return true;
			ServiceManager.Messages.ShowError((IWin32Window)null, error);
			return false;
		}

		public void ApplyChanges()
		{
			options.ReportType = MainViewModel.ReportType;
			MainViewModel.Current.Apply(options);
		}
	}
}
