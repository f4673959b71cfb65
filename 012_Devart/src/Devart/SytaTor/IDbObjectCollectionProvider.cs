namespace Devart.SytaTor
{
	/// <summary>
	/// An object that holds child objects by type (a table's columns, indexes, triggers).
	/// </summary>
	public interface IDbObjectCollectionProvider
	{
		IDbObjectCollection GetCollection(string objectType);
	}
}
