using System.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What a schema comparison looks at and how its synchronization script is written.
	/// </summary>
	[OptionGroup(Name = "SchemaComparison")]
	public class SchemaComparisonOptions : OptionGroup, ISchemaComparisonOptions
	{
		[DefaultValue(true)]
		public bool IgnoreDefiner;

		[DefaultValue(true)]
		public bool IgnoreAutoIncrement;

		[DefaultValue(false)]
		public bool IgnoreObjectTypeFilter;

		[DefaultValue(true)]
		public bool CompareViews;

		[DefaultValue(true)]
		public bool CompareRoutines;

		[DefaultValue(true)]
		public bool CompareTriggers;

		[DefaultValue(true)]
		public bool CompareEvents;

		[DefaultValue(true)]
		public bool DropTargetOnlyObjects;

		[DefaultValue(SynchronizeType.SaveToFile)]
		public SynchronizeType SynchronizeType;

		[DefaultValue("")]
		public string SynchronizationFileName;

		[DefaultValue(false)]
		public bool ExcludeComments;

		[DefaultValue(true)]
		public bool IncludeUseDatabase;

		[DefaultValue(true)]
		public bool ExecuteAsSingleTransaction;

		[DefaultValue(false)]
		public bool ExcludeDependencies;

		[DefaultValue(false)]
		public bool DisableDependencyAnalysis;

		/// <summary>
		/// The script alone, without the header and settings statements around it.
		/// </summary>
		[DefaultValue(false)]
		public bool PureScript;

		[DefaultValue(false)]
		public bool UsePrecedesTrigger;

		[DefaultValue(true)]
		public bool IgnoreSqlSecurity;

		[DefaultValue(true)]
		public bool SetDelimiter;

		[DefaultValue(true)]
		public bool UseDelimiter;

		[DefaultValue(true)]
		public bool IgnoreAvgRowLength;

		[DefaultValue(false)]
		public bool IgnoreAppTimeColumns;

		[DefaultValue(false)]
		public bool IgnoreAppTimePeriodsName;

		[DefaultValue(false)]
		public bool IgnoreSystemVersionColumns;
	}
}
