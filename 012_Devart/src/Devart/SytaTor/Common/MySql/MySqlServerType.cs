namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The server product behind a connection; the callers spell MariaDB several ways, which are one value.
	/// </summary>
	public enum MySqlServerType
	{
		MySql,
		MariaDB,
		MySQL = MySql,
		MariaDb = MariaDB,
		Maria = MariaDB,
		MariaDBServer = MariaDB
	}
}
