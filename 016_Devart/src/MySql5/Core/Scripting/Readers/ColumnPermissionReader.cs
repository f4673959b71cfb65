/*
 * Turns each row of mysql.columns_priv into column-level permission models that hang off the
 * server model. BeforeFetch must run before Read, because Read uses the server root model it
 * caches for every model's UIDs and parent. GetQuery picks one of three query shapes from the role
 * flags. Read splits the row's privilege set and builds one model per privilege, each pointing at
 * the column, its table or view, and that table's database, with the grantee resolved as a role or
 * as user@host.
 */
namespace MySql5.Core.Scripting.Readers {
    using MySql5.Core.Scripting;
    using System.Data;
    using Devart.ComponentModel;
    using Devart.SytaTor;
    using Devart.SytaTor.Common.MySql;
    using Devart.SytaTor.DbObjectModels;
    using Devart.SytaTor.DbObjectModels.MySql;
    using Devart.Shell;
    
    internal class ColumnPermissionReader : Devart.SytaTor.Documenter.MySql.ModelReader {
        private IDbObjectModel m_serverModel;
        
        public ColumnPermissionReader() : 
                base("Column Object Permissions") {
        }
        
        /// <summary>
        /// Returns an empty query when EventsEnabled is false. Otherwise the role flags are checked
        /// in order, so the MariaDB shape wins if both hold. Every shape joins columns_priv to
        /// mysql.user on user and host and orders by user then host; the role shapes only add
        /// columns from mysql.user.
        /// </summary>
        public override string GetQuery(string schemaName) {
            if (!this.EventsEnabled) {
                return string.Empty;
            }
            if (this.IsMariaDbRoles) {
                return "SELECT cp.Host,\r\n  cp.User,\r\n  cp.Column_priv,\r\n  cp.Db,\r\n  cp.Table_name,\r\n  cp.Column_name,\r\n  u.is_role\r\n  FROM mysql.columns_priv cp\r\n  JOIN mysql.user u ON u.user = cp.user AND u.host = cp.host\r\nORDER BY cp.user, cp.Host;";
            }
            if (this.IsMySqlRoles) {
                return "SELECT cp.Host,\r\n  cp.User,\r\n  cp.Column_priv,\r\n  cp.Db,\r\n  cp.Table_name,\r\n  cp.Column_name,\r\n  u.account_locked,\r\n  u.password_expired,\r\n  u.authentication_string\r\n  FROM mysql.columns_priv cp\r\n  JOIN mysql.user u ON u.user = cp.user AND u.host = cp.host\r\nORDER BY cp.user, cp.Host;";
            }
            return "SELECT cp.Host,\r\n  cp.User,\r\n  cp.Column_priv,\r\n  cp.Db,\r\n  cp.Table_name,\r\n  cp.Column_name\r\n  FROM mysql.columns_priv cp\r\n  JOIN mysql.user u ON u.user = cp.user AND u.host = cp.host\r\nORDER BY cp.user, cp.Host;";
        }
        
        /// <summary>
        /// Caches the server model once per fetch so Read does not look it up for each row.
        /// </summary>
        public override void BeforeFetch() {
            base.BeforeFetch();
            this.m_serverModel = this.Context.GetRootModel(DbObjectType.Server);
        }
        
        public override void Read(IDataReader reader) {
            // Column_priv is a comma-separated set, so a value of Select,Update yields two models,
            // SELECT and UPDATE, that share the same target and grantee. An empty value still
            // splits into one empty element.
            foreach (string permission in reader.GetString(reader.GetOrdinal("Column_priv")).Split(',')) {
                MySqlPermissionModel item = new MySqlPermissionModel(new ObjectModelName(this.Context.NameConverter, null), this.ParentLocation);
                item.PermissionType = permission.ToUpperInvariant();
                string columnName = reader.GetString(reader.GetOrdinal("Column_name"));
                item.TargetColumn = this.GetReference(columnName, DbObjectType.Column, DbObjectReferenceType.SimpleReferenced);
                string tableName = reader.GetString(reader.GetOrdinal("Table_name"));
                // The combined Table and View flag lets the reference match the target whether it
                // is a table or a view, and the next step qualifies it with its database.
                item.Target = this.GetReference(tableName, (DbObjectType.Table | DbObjectType.View), DbObjectReferenceType.SimpleReferenced);
                string dBName = reader.GetString(reader.GetOrdinal("Db"));
                item.Target.Parent = this.GetReference(dBName, DbObjectType.Database, DbObjectReferenceType.SimpleReferenced);
                string user = reader.GetString(reader.GetOrdinal("User"));
                string host = reader.GetString(reader.GetOrdinal("Host"));
                if (this.IsUserRole(reader)) {
                    // Role names carry @host only when IsMySqlRoles holds, while user
                    // grantees always take the user@host form.
                    string roleName = (this.IsMySqlRoles ? (user + ("@" + host)) : user);
                    item.Grantee = this.GetReference(roleName, DbObjectType.DatabaseRole, DbObjectReferenceType.BasedOn);
                }
                else {
                    item.Grantee = this.GetReference(string.Format("{0}@{1}", user, host), DbObjectType.User, DbObjectReferenceType.BasedOn);
                }
                // RootUID and ParentUID are set to the server's UID, as the other permission readers set them.
                item.RootUID = (item.ParentUID = this.m_serverModel.UID);
                item.Parent = new DbObjectReference {
                        ObjectType = DbObjectType.Server,
                        Object = this.m_serverModel};
                this.AddModel(item, null);
            }
        }
    }
}
