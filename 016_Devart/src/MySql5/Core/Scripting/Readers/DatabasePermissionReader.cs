/*
 * Turns each row of mysql.db into database-level permission models that hang off the server model.
 * GetQuery selects every db column plus, depending on the role flags, extra mysql.user columns.
 * Read asks GetPermissionList which Y-valued flag columns the row holds, then builds one model per
 * privilege, naming the database as the target and the role or user@host as the grantee. The
 * Mapping dictionary, built lazily once per reader, turns flag column names into privilege
 * keywords. BeforeFetch has to run before Read because Read uses the server model it caches.
 */
namespace MySql5.Core.Scripting.Readers {
    using MySql5.Core.Scripting;
using System.Collections.Generic;
    using System.Data;
    using Devart.ComponentModel;
    using Devart.SytaTor;
    using Devart.SytaTor.Common.MySql;
    using Devart.SytaTor.DbObjectModels;
    using Devart.SytaTor.DbObjectModels.MySql;
    using Devart.Shell;
    
    internal class DatabasePermissionReader : Devart.SytaTor.Documenter.MySql.ModelReader {
        /// <summary>
        /// Server root model cached by BeforeFetch; Read takes its UID as each permission's root
        /// and parent UID.
        /// </summary>
        private IDbObjectModel m_serverModel;
        private Dictionary<string, string> m_mapping;
        
        public DatabasePermissionReader() : 
                base("Database Object Permissions") {
        }
        
        /// <summary>
        /// Maps the 19 mysql.db flag columns to their privilege keywords, for example
        /// Create_tmp_table_priv to CREATE TEMPORARY TABLES. Keys use the default case-sensitive
        /// comparer, so a column must be named exactly as listed. Columns such as Host, Db or User
        /// have no entry and are skipped.
        /// </summary>
        private Dictionary<string,string> Mapping {
            get {
                if ((this.m_mapping == null)) {
                    this.m_mapping = new Dictionary<string, string>(20) {
                            {
                                "Select_priv",
                                "SELECT"}
                            , 
                            {
                                "Insert_priv",
                                "INSERT"}
                            , 
                            {
                                "Update_priv",
                                "UPDATE"}
                            , 
                            {
                                "Delete_priv",
                                "DELETE"}
                            , 
                            {
                                "Create_priv",
                                "CREATE"}
                            , 
                            {
                                "Drop_priv",
                                "DROP"}
                            , 
                            {
                                "Grant_priv",
                                "GRANT"}
                            , 
                            {
                                "References_priv",
                                "REFERENCES"}
                            , 
                            {
                                "Index_priv",
                                "INDEX"}
                            , 
                            {
                                "Alter_priv",
                                "ALTER"}
                            , 
                            {
                                "Create_tmp_table_priv",
                                "CREATE TEMPORARY TABLES"}
                            , 
                            {
                                "Lock_tables_priv",
                                "LOCK TABLES"}
                            , 
                            {
                                "Show_view_priv",
                                "SHOW VIEW"}
                            , 
                            {
                                "Create_routine_priv",
                                "CREATE ROUTINE"}
                            , 
                            {
                                "Create_view_priv",
                                "CREATE VIEW"}
                            , 
                            {
                                "Alter_routine_priv",
                                "ALTER ROUTINE"}
                            , 
                            {
                                "Execute_priv",
                                "EXECUTE"}
                            , 
                            {
                                "Trigger_priv",
                                "TRIGGER"}
                            , 
                            {
                                "Event_priv",
                                "EVENT"}};
                }
                return this.m_mapping;
            }
        }
        
        /// <summary>
        /// Returns an empty query when EventsEnabled is false. The role flags are checked in order,
        /// so the MariaDB shape is used if both hold. db.* brings in every flag column that
        /// GetPermissionList scans, and the join to mysql.user keeps only rows whose account is
        /// present there.
        /// </summary>
        public override string GetQuery(string schemaName) {
            if (!this.EventsEnabled) {
                return string.Empty;
            }
            if (this.IsMariaDbRoles) {
                return string.Format("SELECT db.*,\r\n  u.is_role\r\n  FROM mysql.db db \r\n  JOIN mysql.user u ON u.user = db.user AND u.host = db.host \r\nORDER BY db.user, db.Host;");
            }
            if (this.IsMySqlRoles) {
                return string.Format("SELECT db.*,\r\n  u.account_locked,\r\n  u.password_expired,\r\n  u.authentication_string\r\n  FROM mysql.db db \r\n  JOIN mysql.user u ON u.user = db.user AND u.host = db.host \r\nORDER BY db.user, db.Host;");
            }
            return string.Format("SELECT db.*\r\n  FROM mysql.db db \r\n  JOIN mysql.user u ON u.user = db.user AND u.host = db.host \r\nORDER BY db.user, db.Host;");
        }
        
        public override void BeforeFetch() {
            base.BeforeFetch();
            this.m_serverModel = this.Context.GetRootModel(DbObjectType.Server);
        }
        
        public override void Read(IDataReader reader) {
            // A row with no Y flags yields an empty list, so no model is added for it.
            foreach (string permission in this.GetPermissionList(reader)) {
                MySqlPermissionModel item = new MySqlPermissionModel(new ObjectModelName(this.Context.NameConverter, null), this.ParentLocation);
                item.PermissionType = permission;
                string dBName = reader.GetString(reader.GetOrdinal("Db"));
                item.Target = this.GetReference(dBName, DbObjectType.Database, DbObjectReferenceType.SimpleReferenced);
                // The target's parent and the model's parent are bare Server references with no
                // Object set, whereas the column permission reader attaches the cached server
                // model.
                item.Target.Parent = new DbObjectReference {
                        ObjectType = DbObjectType.Server};
                string user = reader.GetString(reader.GetOrdinal("User"));
                string host = reader.GetString(reader.GetOrdinal("Host"));
                // Roles keep @host only when IsMySqlRoles holds; users always become user@host.
                if (this.IsUserRole(reader)) {
                    string roleName = (this.IsMySqlRoles ? (user + ("@" + host)) : user);
                    item.Grantee = this.GetReference(roleName, DbObjectType.DatabaseRole, DbObjectReferenceType.BasedOn);
                }
                else {
                    item.Grantee = this.GetReference(string.Format("{0}@{1}", user, host), DbObjectType.User, DbObjectReferenceType.BasedOn);
                }
                item.RootUID = (item.ParentUID = this.m_serverModel.UID);
                item.Parent = new DbObjectReference {
                        ObjectType = DbObjectType.Server};
                this.AddModel(item, null);
            }
        }
        
        /// <summary>
        /// Walks every field in result-set order and keeps the mapped keyword of each flag whose
        /// value is Y. The comparison is case-sensitive, so y and N are both ignored. For a row
        /// with Select_priv Y, Insert_priv N and Grant_priv Y, the list is SELECT, GRANT, in column
        /// order rather than mapping order.
        /// </summary>
        private IEnumerable<string> GetPermissionList(IDataReader reader) {
            // FieldCount is an upper bound, so the list never needs to grow.
            List<string> permission = new List<string>(reader.FieldCount);
            for (int i = 0; (i < reader.FieldCount); i++) {
                string columName = reader.GetName(i);
                string mappedItem;
                if ((this.Mapping.TryGetValue(columName, out mappedItem) 
                            && (reader.GetChar(i) == 'Y'))) {
                    permission.Add(mappedItem);
                }
            }
            return permission;
        }
    }
}
