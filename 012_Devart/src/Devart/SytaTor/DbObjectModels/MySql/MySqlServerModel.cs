namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a MySQL or MariaDB server: what it is and where it runs.
	/// </summary>
	public class MySqlServerModel : DbObjectModel
	{
		public MySqlServerModel(ILocation location)
			: base(new ObjectModelName(null), location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Server; }
		}

		public int ServerVersion { get; set; }

		public string ServerName { get; set; }

		public string Hostname { get; set; }

		public int Port { get; set; }

		public string Version { get; set; }

		public string VersionComment { get; set; }

		public string ProductName { get; set; }

		public string CollationName { get; set; }

		public string RootDirectory { get; set; }

		public string Platform { get; set; }

		public string VersionCompileMachine { get; set; }

		/// <summary>
		/// The server's global sql_mode; the mode of objects stored without their own.
		/// </summary>
		public string SqlMode { get; set; }
	}
}
