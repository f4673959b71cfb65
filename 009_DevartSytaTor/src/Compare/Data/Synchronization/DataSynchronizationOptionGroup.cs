using System.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Data.Synchronization
{
	/// <summary>
	/// How a data synchronization names the tables it writes: with their schema before the name or not.
	/// </summary>
	public class DataSynchronizationOptionGroup : OptionGroup
	{
		[DefaultValue(true)]
		public bool UseSchemaNamePrefix;
	}
}
