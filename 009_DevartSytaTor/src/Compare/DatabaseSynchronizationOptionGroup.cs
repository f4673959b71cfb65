using System.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The options of a synchronization that saves its script or runs it live.
	/// </summary>
	public class DatabaseSynchronizationOptionGroup : OptionGroup
	{
		[DefaultValue(SynchronizeType.SaveToFile)]
		public SynchronizeType SynchronizeType;
	}
}
