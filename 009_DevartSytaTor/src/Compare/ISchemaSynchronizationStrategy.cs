namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The strategy of a schema synchronization.
	/// </summary>
	public interface ISchemaSynchronizationStrategy : ISynchronizationStrategy
	{
	}
}
