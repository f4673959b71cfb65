using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Security.MySql;

namespace Devart.SytaTor.DbObjects.MySql
{
	/// <summary>
	/// A MySQL database: its objects' owner, with the users and roles that hold rights on it once they are read.
	/// </summary>
	public class MySqlDatabase : MySqlDbObject, IDatabase
	{
		public MySqlDatabase(IDataConnectionSupport connectionSupport, string name)
			: base(connectionSupport, name, name, "Database")
		{
		}

		public IServerInformation ServerInformation
		{
			get { return ConnectionSupport?.ServerInformation; }
		}

		/// <summary>
		/// The database's principals; null until a reader binds them.
		/// </summary>
		public MySqlSecurity Security { get; set; }
	}
}
