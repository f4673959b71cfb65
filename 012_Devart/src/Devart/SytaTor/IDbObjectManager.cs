namespace Devart.SytaTor
{
	/// <summary>
	/// Finds and makes the objects of one connection's server.
	/// </summary>
	public interface IDbObjectManager
	{
		IDbObject FindDatabase(string name);

		/// <summary>
		/// The object of the given type and qualified name ("database.name").
		/// </summary>
		IDbObject CreateObjectByType(string fullName, bool validate, bool describe, bool useCache, string objectType);

		/// <summary>
		/// The key GetObject takes back to the object.
		/// </summary>
		string GetObjectId(IDbObject dbObject);

		/// <summary>
		/// The object of this connection the key names (not read yet); null for a key of no object here.
		/// </summary>
		IDbObject GetObject(object objectId);
	}
}
