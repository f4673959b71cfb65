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
	}
}
