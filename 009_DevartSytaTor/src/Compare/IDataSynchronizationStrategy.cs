namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The strategy of a data synchronization.
	/// </summary>
	public interface IDataSynchronizationStrategy : ISynchronizationStrategy
	{
	}
}
