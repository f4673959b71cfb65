using System.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Which kinds of rows a data synchronization script takes and where it goes.
	/// </summary>
	[OptionGroup(Name = "DataComparison")]
	public class DataComparisonOptions : OptionGroup, IDataComparisonOptions
	{
		[DefaultValue(true)]
		public bool CheckDifferent;

		[DefaultValue(true)]
		public bool CheckOnlyInSource;

		[DefaultValue(true)]
		public bool CheckOnlyInTarget;

		[DefaultValue(true)]
		public bool DisableForeignKeys;

		[DefaultValue(true)]
		public bool DisableDmlTriggers;

		[DefaultValue(SynchronizeType.SaveToFile)]
		public SynchronizeType SynchronizeType;

		[DefaultValue("")]
		public string SynchronizationFileName;

		/// <summary>
		/// The kinds of objects whose rows are compared (this engine compares tables).
		/// </summary>
		[DefaultValue(true)]
		public bool CompareTables;

		[DefaultValue(false)]
		public bool CompareViews;

		/// <summary>
		/// Whether the equal rows are shown beside the others.
		/// </summary>
		[DefaultValue(true)]
		public bool CheckIdentical;

		/// <summary>
		/// Whether tables that appear after the document was saved are left out when it compares again.
		/// </summary>
		[DefaultValue(false)]
		public bool ExcludeNewAddedObjects;

		public DataComparisonOptions()
		{
		}

		/// <summary>
		/// The options with their defaults, as the comparison service of the container makes them.
		/// </summary>
		public DataComparisonOptions(IIocContainer container)
		{
		}
	}
}
