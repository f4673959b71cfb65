namespace Devart.SytaTor
{
	/// <summary>
	/// Tells the objects the server keeps for itself (which tools that version or compare a database leave out) from
	/// the user's.
	/// </summary>
	public interface ISystemObjectChecker
	{
		bool IsSystemObject(IDbObject dbObject);
	}
}
