/*
 * Reads role-to-role grants into permission models attached to the server. GetQuery picks either
 * the MariaDB roles_mapping query or the MySQL role_edges query, and Read picks the matching
 * columns using the same server checks. BeforeFetch captures the root server model, whose UID each
 * model takes as both its root and its parent.
 */
using System;
using System.Data;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql
{
	// Class: RoleRolesReader
	internal class RoleRolesReader : ModelReader
	{
		// Fields
		private IDbObjectModel serverModel;

		public RoleRolesReader()
			: base("Role Object Permissions")
		{ }

		public override string GetQuery(string location)
		{
			// Returns an empty query when the model property tested by EventsEnabled is empty.
			if (!EventsEnabled)
				return string.Empty;

			if (IsMariaDbRoles)
				return string.Format(@"SELECT User, Role, Admin_option
  FROM mysql.roles_mapping t 
  WHERE t.host = '' OR t.host = ' '
ORDER BY t.User");

			// MySQL roles are identified as user rows that are locked and have expired passwords.
			// WITH_ADMIN_OPTION is aliased to Admin_option so that Read finds the flag under one
			// name for both servers.
			return string.Format(@"SELECT FROM_HOST, FROM_USER, TO_HOST, TO_USER, WITH_ADMIN_OPTION as Admin_option
  FROM mysql.role_edges re 
INNER JOIN mysql.user u ON u.Host = re.FROM_HOST AND u.User = re.FROM_USER
WHERE account_locked = 'Y' AND password_expired = 'Y' 
  ORDER BY re.TO_USER, re.TO_HOST");
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			this.serverModel = this.Context.GetRootModel(DbObjectType.Server);
		}

		public override void Read(IDataReader reader)
		{
			MySqlPermissionModel model = new MySqlPermissionModel(new ObjectModelName(this.Context.NameConverter, null), this.ParentLocation);

			if (IsMySqlRoles)
			{
				// MySQL grantors and grantees are named user@host; for example, FROM_USER r1 and
				// FROM_HOST % give r1@%. MariaDB rows use the Role and User values as they stand.
				model.Target = this.GetReference(string.Format("{0}@{1}", reader.GetString(reader.GetOrdinal("FROM_USER")), reader.GetString(reader.GetOrdinal("FROM_HOST"))), DbObjectType.DatabaseRole, DbObjectReferenceType.None);
				model.Grantee = this.GetReference(string.Format("{0}@{1}", reader.GetString(reader.GetOrdinal("TO_USER")), reader.GetString(reader.GetOrdinal("TO_HOST"))), DbObjectType.DatabaseRole, DbObjectReferenceType.RoleRoleGrantee);
			}
			else
			{
				model.Target = this.GetReference(reader.GetString(reader.GetOrdinal("Role")), DbObjectType.DatabaseRole, DbObjectReferenceType.None);
				model.Grantee = this.GetReference(reader.GetString(reader.GetOrdinal("User")), DbObjectType.DatabaseRole, DbObjectReferenceType.RoleRoleGrantee);
			}

			model.WithAdminOption = reader.GetBoolean(reader.GetOrdinal("Admin_option"));

			model.RootUID = model.ParentUID = this.serverModel.UID;
			model.Parent = new DbObjectReference() { ObjectType = DbObjectType.Server };

			this.AddModel(model);
		}
	}
}
