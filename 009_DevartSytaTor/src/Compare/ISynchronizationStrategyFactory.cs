namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Makes the strategy of a synchronization for its parameters.
	/// </summary>
	public interface ISynchronizationStrategyFactory
	{
		ISynchronizationStrategy CreateStrategy(SynchronizationFactoryParameters parameters);
	}
}
