/*
 * Turns the procedure rows of mysql.procs_priv into permission models under the server model.
 * BeforeFetch must run before Read, because Read attaches every permission to the server UID it
 * caches. GetQuery picks one of three column sets through the Em2, dmu and kmf checks. Read splits
 * each row's comma-separated Proc_priv into one permission per entry. Each permission points at
 * the routine, with its database as parent, and at a grantee built from User and Host.
 */
using System;
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
namespace MySqlDocumenter
{
    internal class ProcedureObjectPermissionsReader : ImD
    {
        /// <summary>
        /// Cached server root model; it stays null until BeforeFetch runs, so Read depends on that
        /// call order.
        /// </summary>
        private IDbObjectModel serverModel;

        public ProcedureObjectPermissionsReader() : base("Procedure Object Permissions")
        {
        }

        public override string GetQuery(string databaseName)
        {
            // When Em2() is false the method returns an empty string instead of a query.
            if (!Em2())
            {
                return string.Empty;
            }

            // dmu() is tested before kmf(), so when both hold the variant with u.is_role wins. The
            // kmf variant adds account_locked, password_expired and authentication_string, and the
            // last variant adds no account columns.
            if (dmu())
            {
                return string.Format("SELECT pp.Host,\r\n  pp.User,\r\n  pp.Proc_priv,\r\n  pp.Db,\r\n  pp.Routine_name,\r\n  u.is_role\r\n  FROM mysql.procs_priv pp \r\n  JOIN mysql.user u ON u.user = pp.user AND u.host = pp.host\r\n  WHERE pp.Routine_type = 'PROCEDURE'\r\nORDER BY pp.user, pp.Host;", new object[0]);
            }

            if (kmf())
            {
                return string.Format("SELECT pp.Host,\r\n  pp.User,\r\n  pp.Proc_priv,\r\n  pp.Db,\r\n  pp.Routine_name,\r\n  u.account_locked,\r\n  u.password_expired,\r\n  u.authentication_string\r\n  FROM mysql.procs_priv pp \r\n  JOIN mysql.user u ON u.user = pp.user AND u.host = pp.host\r\n  WHERE pp.Routine_type = 'PROCEDURE'\r\nORDER BY pp.user, pp.Host;", new object[0]);
            }

            return string.Format("SELECT pp.Host,\r\n  pp.User,\r\n  pp.Proc_priv,\r\n  pp.Db,\r\n  pp.Routine_name\r\n  FROM mysql.procs_priv pp \r\n  JOIN mysql.user u ON u.user = pp.user AND u.host = pp.host\r\n  WHERE pp.Routine_type = 'PROCEDURE'\r\nORDER BY pp.user, pp.Host;", new object[0]);
        }

        public override void BeforeFetch()
        {
            base.BeforeFetch();
            serverModel = (IDbObjectModel)Context.GetRootModel(DbObjectType.Server);
        }

        public override void Read(IDataReader reader)
        {
            // Example: a Proc_priv of "Execute,Alter Routine" gives two permissions, EXECUTE and
            // ALTER ROUTINE, with the same target and grantee. An empty value still gives one
            // permission with an empty type, because Split returns a single empty element.
            string[] array = reader.GetString(reader.GetOrdinal("Proc_priv")).Split(new char[1]
            {
                ','
            });
            foreach (string text in array)
            {
                MySqlPermissionModel permission = new MySqlPermissionModel(new ObjectModelName(Context.NameConverter, (IServerInformation)null), J4());
                permission.PermissionType = text.ToUpperInvariant();
                string routineName = reader.GetString(reader.GetOrdinal("Routine_name"));
                // The target is the procedure by name, and the procedure reference gets its
                // database as parent.
                permission.Target = Kt(routineName, DbObjectType.Procedure, DbObjectReferenceType.Unknown);
                string databaseName = reader.GetString(reader.GetOrdinal("Db"));
                permission.Target.Parent = Kt(databaseName, DbObjectType.Database, DbObjectReferenceType.Unknown);
                string userName = reader.GetString(reader.GetOrdinal("User"));
                string hostName = reader.GetString(reader.GetOrdinal("Host"));
                // When SmO(reader) holds, the grantee is a DatabaseRole, named user@host if kmf()
                // holds and by the bare user otherwise. Every other row becomes a User grantee
                // such as "dev@%" for User "dev" and Host "%".
                if (SmO(reader))
                {
                    string granteeName = kmf() ? userName + "@" + hostName : userName;
                    permission.Grantee = Kt(granteeName, DbObjectType.DatabaseRole, DbObjectReferenceType.GranteeOrGrantorExchangePermissionRelation);
                }
                else
                {
                    permission.Grantee = Kt(string.Format("{0}@{1}", (object)userName, (object)hostName), DbObjectType.User, DbObjectReferenceType.GranteeOrGrantorExchangePermissionRelation);
                }

                ((DbObjectModel)permission).RootUID = (((DbObjectModel)permission).ParentUID = serverModel.UID);
                ((DbObjectModel)permission).Parent = (IDbObjectReference)new DbObjectReference
                {
                    ObjectType = DbObjectType.Server
                };
                // Both RootUID and ParentUID have been set to the cached server UID, with a
                // Server-typed parent reference, before the model goes to ET.
                ET(permission, null);
            }
        }
    }
}
