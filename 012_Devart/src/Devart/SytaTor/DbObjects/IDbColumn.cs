namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// A column of a table or view; its OwnerObject is the table.
	/// </summary>
	public interface IDbColumn : IDbObject
	{
	}
}
