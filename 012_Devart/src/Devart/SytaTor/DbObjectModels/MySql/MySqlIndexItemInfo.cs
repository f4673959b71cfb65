namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// What a MySQL index keeps for one of its columns: its order and the length of its key prefix (empty for the whole
	/// column).
	/// </summary>
	public class MySqlIndexItemInfo : IndexItemInfo
	{
		public string KeyLength { get; set; }
	}
}
