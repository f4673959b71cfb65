namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// The order an index sorts a column in.
	/// </summary>
	public enum SortDirection
	{
		Ascending,

		Descending
	}
}
