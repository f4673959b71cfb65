using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The data synchronization's strategy: the script runs as the synchronization's options say (on the target, or to
	/// the file), its errors go to the strategy's error provider.
	/// </summary>
	public class DataSynchronizationStrategy : IDataSynchronizationStrategy
	{
		public DataSynchronizationStrategy(SynchronizationFactoryParameters parameters)
		{
			Parameters = parameters;
		}

		public SynchronizationFactoryParameters Parameters { get; }

		public IErrorProvider ErrorProvider { get; set; }
	}
}
