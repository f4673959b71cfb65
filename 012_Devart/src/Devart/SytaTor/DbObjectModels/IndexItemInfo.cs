namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// What an index keeps for one of its columns: the order it sorts it in.
	/// </summary>
	public class IndexItemInfo
	{
		public SortDirection Direction { get; set; }
	}
}
