namespace Devart.SytaTor.DbObjects.MySql
{
	/// <summary>
	/// A column of a MySQL table as the data tools see it: its name, owner, spatial SRID and the system-versioning
	/// role (MariaDB's ROW START / ROW END columns of a system-versioned table).
	/// </summary>
	public class MySqlColumn
	{
		public string Name { get; set; }

		public object OwnerObject { get; set; }

		public MySqlColumnType DataType { get; set; }

		public string DefaultValue { get; set; }

		public int Srid { get; set; }

		public bool IsHistorical { get; set; }

		public bool IsRowStart { get; set; }

		public bool IsRowEnd { get; set; }
	}
}
