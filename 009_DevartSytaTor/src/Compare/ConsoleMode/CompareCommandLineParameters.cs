using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor.Compare.Report;

namespace Devart.SytaTor.Compare.ConsoleMode
{
	/// <summary>
	/// What the comparison command-line editor writes for /schemacompare or /datacompare: the two sides or the comparison
	/// document, the comparison and synchronization options (and their defaults, which are left out), the report, the
	/// synchronization's script file, log, objects filter and arguments file.
	/// </summary>
	public class CompareCommandLineParameters : BaseCommandLineParameters
	{
		public ComparisonType ComparisonType { get; set; }

		public IMetadataProvider SourceProvider { get; set; }

		public IMetadataProvider TargetProvider { get; set; }

		public IDictionary<string, IList<SchemaMappingObject>> SchemasMap { get; set; }

		public string CompFile { get; set; }

		public IOptionGroup ComparisonOptions { get; set; }

		public IOptionGroup SynchronizationOptions { get; set; }

		/// <summary>
		/// The options a value equal to is not written (a saved document's); null: the options' own defaults.
		/// </summary>
		public IOptionGroup DefaultComparisonOptions { get; set; }

		public IOptionGroup DefaultSynchronizationOptions { get; set; }

		public SynchronizeType SynchronizeType { get; set; }

		public string SyncFile { get; set; }

		public ComparisonReportOptionGroup ReportOptionGroup { get; set; }

		public string ReportFile { get; set; }

		public string LogFile { get; set; }

		public string ObjectFilterFile { get; set; }

		public string ArgFile { get; set; }

		/// <summary>
		/// Each switch on a line of its own (an arguments file) rather than after a space.
		/// </summary>
		public bool UseLineFeedBetweenAttributes { get; set; }

		/// <summary>
		/// Options equal to their default are left out.
		/// </summary>
		public bool SkipDefaultOptionsValue { get; set; } = true;
	}
}
