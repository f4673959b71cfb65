/*
 * Marker interface: data synchronization adds no members to IStorageSynchronization.
 */
namespace Devart.SytaTor.Compare
{
	public interface IDataSynchronization : IStorageSynchronization
	{
	}
}
