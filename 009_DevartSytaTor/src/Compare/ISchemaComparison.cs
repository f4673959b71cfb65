/*
 * Marker interface: schema comparison adds no members to IStorageComparison.
 */
namespace Devart.SytaTor.Compare
{
	public interface ISchemaComparison : IStorageComparison
	{
	}
}
