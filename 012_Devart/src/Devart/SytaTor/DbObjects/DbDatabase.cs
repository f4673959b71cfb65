namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// A database as a database object of a server kind's object model, with its default collation.
	/// </summary>
	public abstract class DbDatabase : DbObject
	{
		public abstract string CollationName { get; }
	}
}
