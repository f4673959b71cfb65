using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a MySQL account: its resource limits, authentication and default roles.
	/// </summary>
	public class MySqlUserModel : MySqlPrincipalModel
	{
		public MySqlUserModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.User; }
		}

		public long MaxConnections { get; set; }

		public long MaxQueries { get; set; }

		public long MaxUpdates { get; set; }

		public long MaxUserConnections { get; set; }

		public AuthenticationsMode Authentication { get; set; }

		public string AuthenticationString { get; set; }

		public string AuthenticationPlugin { get; set; }

		/// <summary>
		/// The password's lifetime in days (ExpireMode Interval), -1 where the server sets none.
		/// </summary>
		public int ExpireInterval { get; set; }

		public ExpireMode ExpireMode { get; set; }

		public bool AccountLock { get; set; }

		public IList<IDbObjectReference> DefaultRoles { get; } = new List<IDbObjectReference>();
	}
}
