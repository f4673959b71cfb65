/*
 * Turns table-level grants from mysql.tables_priv into permission models, one model per privilege
 * named in a row. GetQuery picks one of three joins to mysql.user and information_schema.tables,
 * based on role support, and resolves its collation markers. BeforeFetch caches the server root
 * that Read needs, so it must run before any row is read. Read points each permission at its table
 * or sequence, qualified by database, and at a user or role grantee. It then parents the
 * permission under the server and hands it to AddModel.
 */
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjectModels;
using System.Data;
using System;

namespace MySqlDocumenterReaders
{
    internal class TableObjectPermissionsReader : Devart.SytaTor.Documenter.MySql.ModelReader
    {
        /// <summary>
        /// Server root looked up in BeforeFetch. Read copies its UID into every permission, so
        /// until BeforeFetch has run this is null and reading its UID in Read fails.
        /// </summary>
        private IDbObjectModel serverModel;

        public TableObjectPermissionsReader() : base("Table Object Permissions") {}

        public override string GetQuery(string c)
        {
            // When EventsEnabled fails, an empty query is returned and no permissions are read.
            if (!EventsEnabled)
                return string.Empty;
            // Every variant inner-joins mysql.user and information_schema.tables, so a grant whose
            // account or table has no matching row there yields no result row.
            string format;
            // The IsMariaDbRoles branch adds is_role and the IsMySqlRoles branch adds account fields. IsUserRole in Read
            // presumably depends on these to tell roles apart from users.
            if (IsMariaDbRoles)
                format = "SELECT tt.Host,\r\n  tt.User,\r\n  tt.Table_priv,\r\n  tt.Db,\r\n  tt.Table_name,\r\n  u.is_role,\r\n  it.table_type\r\n  FROM mysql.tables_priv tt\r\n  JOIN mysql.user u ON u.user = tt.user AND u.host = tt.host\r\n  JOIN information_schema.tables it ON it.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif# = tt.Db\r\n    AND it.TABLE_NAME #if(collation)#COLLATE #collation# #endif# = tt.Table_name\r\nORDER BY tt.user, tt.Host;";
            else if (IsMySqlRoles)
                format = "SELECT tt.Host,\r\n  tt.User,\r\n  tt.Table_priv,\r\n  tt.Db,\r\n  tt.Table_name,\r\n  it.table_type,\r\n  u.account_locked,\r\n  u.password_expired,\r\n  u.authentication_string\r\n  FROM mysql.tables_priv tt\r\n  JOIN mysql.user u ON u.user = tt.user AND u.host = tt.host\r\n  JOIN information_schema.tables it\r\n    ON it.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif# = tt.Db\r\n      AND it.TABLE_NAME #if(collation)#COLLATE #collation# #endif# = tt.Table_name\r\nORDER BY tt.user, tt.Host;";
            else
                format = "SELECT tt.Host,\r\n  tt.User,\r\n  tt.Table_priv,\r\n  tt.Db,\r\n  tt.Table_name,\r\n  it.table_type\r\n  FROM mysql.tables_priv tt\r\n  JOIN mysql.user u ON u.user = tt.user AND u.host = tt.host\r\n  JOIN information_schema.tables it\r\n    ON it.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif# = tt.Db\r\n      AND it.TABLE_NAME #if(collation)#COLLATE #collation# #endif# = tt.Table_name\r\nORDER BY tt.user, tt.Host;";
            // Only the collation markers are resolved against ServerInfo. No schema filter is
            // applied, so grants on every database come back.
            return DescribingQueriesTweaker.EnsureCorrectDescribingCollation(format, ServerInfo);
        }

        public override void BeforeFetch()
        {
            base.BeforeFetch();
            serverModel = Context.GetRootModel(DbObjectType.Server);
        }

        public override void Read(IDataReader c)
        {
            // Table_priv holds a comma-separated set, and each entry becomes its own permission
            // model. For example, "Select,Insert" yields SELECT and INSERT.
            foreach (string permission in c.GetString(c.GetOrdinal("Table_priv")).Split(new char[1]
            {
            ','
            }))
            {
                // A new model, with an empty name and the reader's ParentLocation, is built for
                // each privilege entry, so entries never share an instance.
                MySqlPermissionModel permissionModel = new MySqlPermissionModel(new ObjectModelName(Context.NameConverter, null), ParentLocation);
                // Entries are upper-cased but not trimmed. An empty Table_priv still gives one
                // empty entry, because Split returns the whole string when there is no comma.
                permissionModel.PermissionType = permission.ToUpperInvariant();
                string tableName = c.GetString(c.GetOrdinal("Table_name"));
                string tableType = c.GetString(c.GetOrdinal("Table_type"));
                DbObjectType dbObjectType = DbObjectType.Table;
                // Any table_type other than Sequence, compared without regard to case, is treated
                // as a Table.
                if (string.Equals(tableType, "Sequence", StringComparison.InvariantCultureIgnoreCase))
                    dbObjectType = DbObjectType.Sequence;
                permissionModel.Target = GetReference(tableName, dbObjectType, default(DbObjectReferenceType));
                string databaseName = c.GetString(c.GetOrdinal("Db"));
                // The database reference becomes the target's parent, so the target is qualified
                // by the grant's Db, for example table t1 under database shop.
                permissionModel.Target.Parent = GetReference(databaseName, DbObjectType.Database, default(DbObjectReferenceType));
                string userName = c.GetString(c.GetOrdinal("User"));
                string hostName = c.GetString(c.GetOrdinal("Host"));
                if (IsUserRole(c))
                {
                    // A role grantee is named as user@host only on IsMySqlRoles servers, and by the bare
                    // user name otherwise. Users are always named user@host.
                    string roleName = IsMySqlRoles ? userName + "@" + hostName : userName;
                    permissionModel.Grantee = GetReference(roleName, DbObjectType.DatabaseRole, DbObjectReferenceType.User);
                }
                else
                    permissionModel.Grantee = GetReference(string.Format("{0}@{1}", (object) userName, (object) hostName), DbObjectType.User, DbObjectReferenceType.User);
                ((DbObjectModel) permissionModel).RootUID = ((DbObjectModel) permissionModel).ParentUID = serverModel.UID;
                ((DbObjectModel) permissionModel).Parent = (IDbObjectReference) new DbObjectReference()
                {
                    ObjectType = DbObjectType.Server
                };
                // AddModel runs once per privilege entry, so a row holding "Select,Insert,Update"
                // adds three models with the same target and grantee.
                AddModel(permissionModel, null);
            }
        }
    }
}
