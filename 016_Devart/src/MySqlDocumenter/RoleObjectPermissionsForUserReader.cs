/*
 * Records grants of roles to user accounts as permission models under the server model. Each row
 * names the grantee account, the granted role and whether the admin option was given. GetQuery
 * aliases either source table to the same Host, User, Role and Admin_option names so Read can use
 * one set of columns. BeforeFetch must run first to cache the server model that Read attaches to.
 */
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
namespace MySqlDocumenter
{
    internal class RoleObjectPermissionsForUserReader : ImD
    {
        private IDbObjectModel serverModel;

        public RoleObjectPermissionsForUserReader() : base("Role Object Permissions for User")
        {
        }

        public override string GetQuery(string databaseName)
        {
            if (!Em2())
            {
                return string.Empty;
            }

            // The dmu query and the final fallback are the same roles_mapping text. Only the kmf
            // query reads role_edges, where the role is FROM_USER/FROM_HOST and the grantee is
            // TO_USER/TO_HOST. It also keeps FROM_HOST for Read.
            if (dmu())
            {
                return string.Format("SELECT Host, User, Role, Admin_option \r\n  FROM mysql.roles_mapping t\r\nORDER BY t.User", new object[0]);
            }

            if (kmf())
            {
                return string.Format("SELECT \r\n  TO_HOST as Host,\r\n  TO_USER as User,\r\n  FROM_USER as Role,\r\n  FROM_HOST,\r\n  WITH_ADMIN_OPTION as Admin_option \r\n  FROM mysql.role_edges t\r\nORDER BY t.TO_USER", new object[0]);
            }

            return string.Format("SELECT Host, User, Role, Admin_option \r\n  FROM mysql.roles_mapping t\r\nORDER BY t.User", new object[0]);
        }

        public override void BeforeFetch()
        {
            base.BeforeFetch();
            serverModel = (IDbObjectModel)Context.GetRootModel(DbObjectType.Server);
        }

        public override void Read(IDataReader reader)
        {
            MySqlPermissionModel permission = new MySqlPermissionModel(new ObjectModelName(Context.NameConverter, (IServerInformation)null), J4());
            string userName = reader.GetString(reader.GetOrdinal("User"));
            string hostName = reader.GetString(reader.GetOrdinal("Host"));
            // The grantee is always a User reference named user@host, for example "app@localhost".
            permission.Grantee = Kt(string.Format("{0}@{1}", (object)userName, (object)hostName), DbObjectType.User, DbObjectReferenceType.GranteeOrGrantorExchangePermissionRelation);
            permission.WithAdminOption = reader.GetBoolean(reader.GetOrdinal("Admin_option"));
            // The role reference follows the same checks as the query. Under kmf() it is
            // Role@FROM_HOST, such as "reader@%", and under dmu() it is the bare Role. If neither
            // holds, Target is left unassigned.
            if (kmf())
            {
                permission.Target = Kt(reader.GetString(reader.GetOrdinal("Role")) + "@" + reader.GetString(reader.GetOrdinal("FROM_HOST")), DbObjectType.DatabaseRole, DbObjectReferenceType.Unknown);
            }
            else if (dmu())
            {
                permission.Target = Kt(reader.GetString(reader.GetOrdinal("Role")), DbObjectType.DatabaseRole, DbObjectReferenceType.Unknown);
            }

            ((DbObjectModel)permission).RootUID = (((DbObjectModel)permission).ParentUID = serverModel.UID);
            ((DbObjectModel)permission).Parent = (IDbObjectReference)new DbObjectReference
            {
                ObjectType = DbObjectType.Server
            };
            ET(permission, null);
        }
    }
}
