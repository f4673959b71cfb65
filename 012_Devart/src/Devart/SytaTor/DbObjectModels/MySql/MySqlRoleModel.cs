using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a MySQL or MariaDB role and the accounts it is granted to.
	/// </summary>
	public class MySqlRoleModel : MySqlPrincipalModel
	{
		public MySqlRoleModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.DatabaseRole; }
		}

		public IList<IDbObjectReference> Users { get; } = new List<IDbObjectReference>();
	}
}
