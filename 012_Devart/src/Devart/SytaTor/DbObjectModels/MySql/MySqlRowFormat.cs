namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The ROW_FORMAT of a MySQL table (Default when the table names none).
	/// </summary>
	public enum MySqlRowFormat
	{
		Default,

		Dynamic,

		Fixed,

		Compressed,

		Redundant,

		Compact,

		Page
	}
}
