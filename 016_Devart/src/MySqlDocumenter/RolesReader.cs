/*
 * Builds one role model per role account found in mysql.user, with its global privilege flags, and
 * adds it under the server model. BeforeFetch must run before Read to cache the server, whose UID
 * every role gets as root and parent. GetQuery chooses one of three queries. The first tests
 * is_role and includes Delete_history_priv when the server supports that property. The second
 * tests is_role without that column under IsMariaDbRoles. The last tests account state and also
 * reads HOST and the role create and drop flags.
 */
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.Shell;
namespace MySqlDocumenter
{
    internal class RolesReader : Devart.SytaTor.Documenter.MySql.PermissionReader
    {
        /// <summary>
        /// Public mutable static used as the name passed to the base constructor; changing it
        /// affects instances created afterwards.
        /// </summary>
        public static string ReaderName = "Roles";

        private IDbObjectModel serverModel;

        public RolesReader() : base(ReaderName)
        {
        }

        /// <summary>
        /// Only the last query selects Create_Role_priv and Drop_Role_priv, so the privilege
        /// columns that reach DeterminePrivileges differ by variant.
        /// </summary>
        public override string GetQuery(string databaseName)
        {
            // The server property check runs before IsMariaDbRoles, so this variant wins whenever
            // SupportsDeleteHistoryPrivileges is supported. BINARY on both sides makes the is_role
            // match byte-exact, so only an upper-case Y counts.
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsDeleteHistoryPrivileges"))
            return "SELECT\r\n  u.USER,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv,\r\n  u.Delete_history_priv\r\nFROM mysql.user u\r\nWHERE BINARY u.is_role = BINARY 'Y'\r\nORDER BY USER;";
            // Same role query without Delete_history_priv, used when IsMariaDbRoles holds but that
            // privilege is not supported.
            if (IsMariaDbRoles)
            return "SELECT\r\n  u.USER,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv\r\nFROM mysql.user u\r\nWHERE BINARY u.is_role = BINARY 'Y'\r\nORDER BY USER;";
            // Otherwise roles are found as accounts that are locked, password-expired and have an
            // empty authentication_string, and HOST is selected so Read can fill Host when IsMySqlRoles
            // holds.
            return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv,\r\n  u.Create_Role_priv,\r\n  u.Drop_Role_priv\r\nFROM mysql.user u\r\nWHERE account_locked='Y' AND password_expired='Y' AND authentication_string=''\r\nORDER BY USER;";
        }

        public override void BeforeFetch()
        {
            base.BeforeFetch();
            serverModel = (IDbObjectModel)Context.GetRootModel(DbObjectType.Server);
        }

        public override void Read(IDataReader reader)
        {
            // Each row gets a fresh role model located at ParentLocation. Its Name comes from the
            // User column, which the queries select as USER.
            MySqlRoleModel role = new MySqlRoleModel(new ObjectModelName(Context.NameConverter, null), ParentLocation);
            ((DbObjectModel)role).Name = reader.GetString(reader.GetOrdinal("User"));
            // Only the IsMySqlRoles query variant is read for Host; without this check GetOrdinal("Host")
            // would fail on queries that do not select it.
            if (IsMySqlRoles)
            {
                ((MySqlPrincipalModel)role).Host = reader.GetString(reader.GetOrdinal("Host"));
            }

            // DeterminePrivileges receives the current row together with the role, so it runs
            // while the reader is still on that row, before the model is added.
            DeterminePrivileges(reader, (MySqlPrincipalModel)role);
            ((DbObjectModel)role).RootUID = (((DbObjectModel)role).ParentUID = serverModel.UID);
            ((DbObjectModel)role).Parent = (IDbObjectReference)new DbObjectReference
            {
                ObjectType = DbObjectType.Server
            };
            // Role privilege flags are applied before the role is handed to AddModel.
            AddModel(role, null);
        }
    }
}
