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
	}
}
