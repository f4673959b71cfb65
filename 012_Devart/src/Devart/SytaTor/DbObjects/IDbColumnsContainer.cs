namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// An object that has columns (a table, a view).
	/// </summary>
	public interface IDbColumnsContainer
	{
		IDbColumnCollection Columns { get; }
	}
}
