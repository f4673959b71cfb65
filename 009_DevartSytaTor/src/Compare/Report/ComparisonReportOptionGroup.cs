using System;
using System.ComponentModel;
using System.IO;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// What a comparison report holds and where it goes.
	/// </summary>
	[OptionGroup(Name = "ComparisonReport")]
	public class ComparisonReportOptionGroup : OptionGroup
	{
		[DefaultValue("")]
		public string FilePath;

		[DefaultValue(ReportType.Html)]
		public ReportType ReportType;

		[DefaultValue(ReportType.Html)]
		public ReportType EnabledReports;

		[DefaultValue(false)]
		public bool AppendTimestamp;

		[DefaultValue(false)]
		public bool ViewReportAfterGeneration;

		[DefaultValue(false)]
		public bool IncludeIdenticalObjects;

		[DefaultValue(true)]
		public bool IncludeSyncScript;

		/// <summary>
		/// Whether the report may hold the comparison's settings (the dialog offers the choice).
		/// </summary>
		[DefaultValue(false)]
		public bool CanIncludeComparisonSettings;

		/// <summary>
		/// Whether the report may list the identical objects (rows of every kind were compared).
		/// </summary>
		[DefaultValue(false)]
		public bool CanIncludeIdenticalObjects;

		[DefaultValue(ReportIncludeObjects.None)]
		public ReportIncludeObjects IncludeObjects;

		[DefaultValue(GroupMode.ByState)]
		public GroupMode GroupMode;

		/// <summary>
		/// Whether a report of these options lists the object.
		/// </summary>
		public bool Includes(IComparisonObject obj)
		{
			ISchemaComparisonObject schemaObject = obj as ISchemaComparisonObject;
			switch (IncludeObjects)
			{
				case ReportIncludeObjects.All:
					return true;
				case ReportIncludeObjects.Diff:
					return obj.State != ComparisonState.Equal;
				case ReportIncludeObjects.SelectForSync:
					return obj.IncludeInScript;
				case ReportIncludeObjects.Filtered:
				case ReportIncludeObjects.ComparisonData:
					return (schemaObject == null || !schemaObject.ExcludedByFilter) && (IncludeIdenticalObjects || obj.State != ComparisonState.Equal);
				default:
					return IncludeIdenticalObjects || obj.State != ComparisonState.Equal;
			}
		}

		/// <summary>
		/// FilePath with the format's extension, and the time of day after the name when
		/// AppendTimestamp is set.
		/// </summary>
		public string GetReportPath(string extension, DateTime now)
		{
			if (string.IsNullOrEmpty(FilePath))
				throw new InvalidOperationException("No file is named for the report.");
			string path = string.Equals(Path.GetExtension(FilePath), extension, StringComparison.OrdinalIgnoreCase) ? FilePath.Substring(0, FilePath.Length - extension.Length) : FilePath;
			if (AppendTimestamp)
				path += now.ToString("_yyyyMMdd_HHmmss");
			return path + extension;
		}

		/// <summary>
		/// A data report: the number of differences of each column of a table.
		/// </summary>
		[DefaultValue(false)]
		public bool DifferentPerColumns;

		/// <summary>
		/// A data report: the records of the tables that differ.
		/// </summary>
		[DefaultValue(true)]
		public bool IncludeObjectsData;

		/// <summary>
		/// A data report: of those records, only the key columns and the columns that differ.
		/// </summary>
		[DefaultValue(false)]
		public bool HideUnmodifiedColumns;

		/// <summary>
		/// A data report: the comparison's and the synchronization's options (where CanIncludeComparisonSettings).
		/// </summary>
		[DefaultValue(false)]
		public bool IncludeComparisonSettings;

		/// <summary>
		/// A data report: the synchronization's warnings.
		/// </summary>
		[DefaultValue(false)]
		public bool IncludeWarnings;

		[DefaultValue(ScriptDiffs.RemovedAddedLines)]
		public ScriptDiffs ScriptDiffsStyle;

		/// <summary>
		/// AppendTimestamp under the name of its command-line switch.
		/// </summary>
		public bool AppendTimestampReport
		{
			get { return AppendTimestamp; }
			set { AppendTimestamp = value; }
		}

		/// <summary>
		/// IncludeWarnings under the name of its command-line switch.
		/// </summary>
		public bool IncludeSyncWarnings
		{
			get { return IncludeWarnings; }
			set { IncludeWarnings = value; }
		}
	}
}
