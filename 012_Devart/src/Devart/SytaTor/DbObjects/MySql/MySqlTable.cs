using System.Collections.Generic;

namespace Devart.SytaTor.DbObjects.MySql
{
	/// <summary>
	/// A MySQL table and its columns as the data tools see them.
	/// </summary>
	public class MySqlTable
	{
		public string Name { get; set; }

		public List<MySqlColumn> Columns { get; } = new List<MySqlColumn>();
	}
}
