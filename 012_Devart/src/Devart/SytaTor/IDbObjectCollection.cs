using System.Threading;

namespace Devart.SytaTor
{
	/// <summary>
	/// The child objects of one type under an owner; CreateChildren reads them from the server before they are looked up by
	/// name.
	/// </summary>
	public interface IDbObjectCollection
	{
		IDbObject this[string name] { get; }

		void CreateChildren(object criteria, object restrictions, bool forceRefresh, SchemaType schemaType, CancellationToken cancellationToken);
	}
}
