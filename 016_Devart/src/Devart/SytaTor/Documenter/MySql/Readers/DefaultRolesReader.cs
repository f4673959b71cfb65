/*
 * Links user accounts to their default roles. It reads mysql.default_roles, with one row per user
 * and role pair, and attaches a DefaultRole reference from the user's model to the role, which is
 * named as role-user@role-host.
 */
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql.Readers
{
	internal class DefaultRolesReader:MySqlPrincipalReader
	{	
    public DefaultRolesReader()
        : base(Devart.SytaTor.DbObjectType.User, "UserRolePrivileges")
		{
		}

		public override string GetQuery(string databaseName)
		{
			return 
@"SELECT
  r.USER as PrincipalName,
  r.Host,
  r.DEFAULT_ROLE_USER,
  r.DEFAULT_ROLE_HOST
FROM mysql.default_roles r
ORDER BY PrincipalName, HOST;";
		}

		public override void Read(IDataReader reader)
		{
			// A null principal model means the row is skipped and no reference is added.
			var userModel = GetPrincipalModel(reader);
			if (userModel != null && reader.HasColumn("DEFAULT_ROLE_USER"))
			{
				var defaultRole = reader.GetString(reader.GetOrdinal("DEFAULT_ROLE_USER"));
				if (!string.IsNullOrEmpty(defaultRole))
				{
					// The role name carries its host: DEFAULT_ROLE_USER "app" with
					// DEFAULT_ROLE_HOST "%" gives "app@%".
					defaultRole = defaultRole + "@" + reader.GetString(reader.GetOrdinal("DEFAULT_ROLE_HOST"));
					
					AddReference(userModel, defaultRole, DbObjectType.DatabaseRole,
						DbObjectReferenceType.Defined | DbObjectReferenceType.Store | DbObjectReferenceType.DefaultRole);
				}
			}
		}
	}
}
