using System;
using System.ComponentModel;
using System.IO;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// What the data comparison report dialog edits of one format: where the report goes, the time after its name,
	/// whether it opens when written, and which tables it lists (all, those that differ, those taken for
	/// synchronization). Load reads the report options, Apply writes them back.
	/// </summary>
	public abstract class DataComparisonReportViewModel : INotifyPropertyChanged
	{
		private bool appendTimeStamp;
		private bool viewReportOnCompletion;
		private ReportIncludeObjects include = ReportIncludeObjects.Diff;

		public event PropertyChangedEventHandler PropertyChanged;

		public bool AppendTimeStamp
		{
			get { return appendTimeStamp; }
			set
			{
				appendTimeStamp = value;
				OnPropertyChanged(nameof(AppendTimeStamp));
			}
		}

		public bool ViewReportOnCompletion
		{
			get { return viewReportOnCompletion; }
			set
			{
				viewReportOnCompletion = value;
				OnPropertyChanged(nameof(ViewReportOnCompletion));
			}
		}

		/// <summary>
		/// The three choices of the tables listed are one: setting one on turns the others off; setting one off (as its
		/// radio button does when another is checked) changes nothing.
		/// </summary>
		public bool IncludeAllObjects
		{
			get { return include == ReportIncludeObjects.All; }
			set { SetInclude(ReportIncludeObjects.All, value); }
		}

		public bool IncludeWithDiffObjects
		{
			get { return include == ReportIncludeObjects.Diff; }
			set { SetInclude(ReportIncludeObjects.Diff, value); }
		}

		public bool IncludeSelectedForSynchronization
		{
			get { return include == ReportIncludeObjects.SelectForSync; }
			set { SetInclude(ReportIncludeObjects.SelectForSync, value); }
		}

		/// <summary>
		/// Where the report goes: a file, or the CSV report's folder.
		/// </summary>
		public abstract string ReportPath { get; }

		/// <summary>
		/// The extension of the report's file (none for the CSV report's folder).
		/// </summary>
		public abstract string Extension { get; }

		public virtual void Load(ComparisonReportOptionGroup options)
		{
			appendTimeStamp = options.AppendTimestamp;
			viewReportOnCompletion = options.ViewReportAfterGeneration;
			switch (options.IncludeObjects)
			{
				case ReportIncludeObjects.All:
				case ReportIncludeObjects.Diff:
				case ReportIncludeObjects.SelectForSync:
					include = options.IncludeObjects;
					break;
				default:
					include = options.IncludeIdenticalObjects ? ReportIncludeObjects.All : ReportIncludeObjects.Diff;
					break;
			}
			// Identical tables go in the report only when the comparison looked for every kind of difference.
			if (include == ReportIncludeObjects.All && !options.CanIncludeIdenticalObjects)
				include = ReportIncludeObjects.Diff;
		}

		public virtual void Apply(ComparisonReportOptionGroup options)
		{
			options.FilePath = ReportPath.Trim();
			options.AppendTimestamp = appendTimeStamp;
			options.ViewReportAfterGeneration = viewReportOnCompletion;
			options.IncludeObjects = include;
			options.IncludeIdenticalObjects = include == ReportIncludeObjects.All;
		}

		/// <summary>
		/// Why the report cannot be written where it is to go (no path, or a folder that does not exist); null when it can.
		/// </summary>
		public virtual string Validate()
		{
			string path = ReportPath?.Trim();
			if (string.IsNullOrEmpty(path))
				return CompareRes.DataComparisonReportForm_NoPath_Text;
			string folder;
			try
			{
				folder = Path.GetDirectoryName(Path.GetFullPath(path));
			}
			catch (Exception exception) when (exception is ArgumentException || exception is NotSupportedException || exception is PathTooLongException)
			{
				return exception.Message;
			}
			if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
				return string.Format(CompareRes.DataComparisonReportForm_NoFolder_Text, folder);
			return null;
		}

		/// <summary>
		/// A path the report options keep, with this format's extension.
		/// </summary>
		protected string WithExtension(string path)
		{
			return string.IsNullOrEmpty(path) ? string.Empty : Path.ChangeExtension(path, string.IsNullOrEmpty(Extension) ? null : Extension);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		private void SetInclude(ReportIncludeObjects value, bool on)
		{
			if (!on || include == value)
				return;
			include = value;
			OnPropertyChanged(nameof(IncludeAllObjects));
			OnPropertyChanged(nameof(IncludeWithDiffObjects));
			OnPropertyChanged(nameof(IncludeSelectedForSynchronization));
		}
	}
}
