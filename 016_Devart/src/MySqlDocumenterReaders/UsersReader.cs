/*
 * Builds one user account model per row of mysql.user. GetQuery returns the first of eleven SELECT
 * texts whose server test passes. Read repeats several of the same property tests to decide which
 * columns it may read, so the two methods must stay in step. BeforeFetch caches the server root
 * that Read needs, so it must run before any row is read. Read fills in SSL mode, authentication,
 * connection limits, password expiry, lock state and default role, and passes the row and model to
 * DeterminePrivileges. It then parents the model under the server and hands it to AddModel.
 */
using System;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.ComponentModel;
using Devart.Shell;
using System.Data;

namespace MySqlDocumenterReaders
{
    /// <summary>
    /// DeterminePrivileges, AddReference and AddModel are not defined here and are called
    /// unqualified from Read, so they come from the base class chain.
    /// </summary>
    internal class UsersReader : Devart.SytaTor.Documenter.MySql.PermissionReader
    {
        /// <summary>
        /// Server root fetched in BeforeFetch. Read copies its UID into each user model, so
        /// BeforeFetch must run first or that access fails on null.
        /// </summary>
        private IDbObjectModel serverModel;

        /// <summary>
        /// The static ReaderName is initialized before any instance exists, so the base receives
        /// "Users" unless the field has been reassigned.
        /// </summary>
        public UsersReader() : base(ReaderName) {}

        /// <summary>
        /// The chosen text is returned without string.Format or collation handling, since no branch
        /// filters by schema.
        /// </summary>
        public override string GetQuery(string c)
        {
            // An empty query is returned when EventsEnabled fails, and no user rows are read.
            if (!EventsEnabled)
                return string.Empty;
            // The branches are tried in order and the first match wins, so the newest server
            // feature is tested first. Moving a branch lower would let an older, narrower query
            // shadow it. Every query keeps the same leading columns so that Read can address them
            // by name.
            if (IsMariaDbServer && ((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportAccountLocking"))
                return "SELECT\r\n  u.User,\r\n  u.Host,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv,\r\n  u.Delete_history_priv,\r\n  u.default_role,\r\n  JSON_EXTRACT(gp.Priv, '$.account_locked') AS account_locked\r\nFROM mysql.user u\r\n  JOIN mysql.global_priv gp\r\n    ON u.User = gp.User\r\n    AND u.Host = gp.Host\r\nWHERE BINARY u.is_role = BINARY 'N'\r\nORDER BY u.User, u.Host;";
            // Reached when the MariaDB locking test fails. This branch adds Delete_history_priv
            // and default_role. BINARY on both sides makes the is_role test byte-exact, so only an
            // uppercase 'N' keeps a row and roles are left out.
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsDeleteHistoryPrivileges"))
                return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv,\r\n  u.Delete_history_priv,\r\n  u.default_role\r\nFROM mysql.user u\r\nWHERE BINARY u.is_role = BINARY 'N'\r\nORDER BY USER, HOST;";
            // Same as the previous branch minus Delete_history_priv. It still selects
            // default_role, which Read reads under this same SupportsDefaultRole property.
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsDefaultRole"))
                return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv,\r\n  u.default_role\r\nFROM mysql.user u\r\nWHERE BINARY u.is_role = BINARY 'N'\r\nORDER BY USER, HOST;";
            // Has no default_role column. It is reached only when SupportsDefaultRole is false,
            // and that also stops Read from asking for the column.
            if (IsMariaDbRoles)
                return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv\r\nFROM mysql.user u\r\nWHERE BINARY u.is_role = BINARY 'N'\r\nORDER BY USER, HOST;";
            // This branch selects password_expired, password_lifetime and account_locked directly
            // from mysql.user, and also the role privileges. Its WHERE keeps a row when any one of
            // the three tests passes, so only rows that are locked, expired and have an empty
            // authentication string are dropped.
            if (IsMySqlRoles)
                return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.password_expired,\r\n  u.password_lifetime,\r\n  u.account_locked,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv,\r\n  u.Create_Role_priv,\r\n  u.Drop_Role_priv\r\nFROM mysql.user u\r\nWHERE account_locked <> 'Y' OR password_expired <> 'Y' OR authentication_string <> ''\r\nORDER BY USER, HOST;";
            // From this branch down there is no is_role filter, so every mysql.user row is read.
            // It adds password_expired, password_lifetime and account_locked, which Read picks up
            // under SupportsPasswordExpired and SupportAccountLocking.
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsPasswordExpired"))
                return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.password_expired,\r\n  u.password_lifetime,\r\n  u.account_locked,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv\r\nFROM mysql.user u\r\nORDER BY USER, HOST;";
            // Every branch from the MariaDB one down to this one selects authentication_string and
            // plugin. This is the last branch tried while SupportsAuthenticationPlugins holds, so
            // whenever Read tests that property, the chosen query has the column.
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsAuthenticationPlugins"))
                return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv\r\nFROM mysql.user u\r\nORDER BY USER, HOST;";
            // No authentication or expiry columns from here down. This branch adds Event_priv and
            // Trigger_priv to the privilege list.
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("Event"))
                return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv\r\nFROM mysql.user u\r\nORDER BY USER, HOST;";
            // Keeps Trigger_priv but drops Event_priv.
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsTriggerPrivilege"))
                return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Trigger_priv\r\nFROM mysql.user u\r\nORDER BY USER, HOST;";
            // Last branch that selects max_user_connections. It has neither Trigger_priv nor
            // Event_priv.
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsGrantOptionsMaxUserConnections"))
                return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv\r\nFROM mysql.user u\r\nORDER BY USER, HOST;";
            // This is the fallback when no feature is reported. It has no max_user_connections
            // column, which is why Read gates that column on the same property.
            return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.ssl_type,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv\r\nFROM mysql.user u\r\nORDER BY USER, HOST;";
        }

        public override void BeforeFetch()
        {
            base.BeforeFetch();
            // The server root is cached once per fetch, because every user row is parented to it
            // in Read.
            serverModel = Context.GetRootModel(DbObjectType.Server);
        }

        /// <summary>
        /// Called once per result row after BeforeFetch. Each call builds one user model, and
        /// nothing is added for a row that throws before the final AddModel.
        /// </summary>
        public override void Read(IDataReader c)
        {
            // Name and Host together identify the account. Both columns must exist under these
            // names in every query branch.
            MySqlUserModel mySqlUserModel = new MySqlUserModel(new ObjectModelName(Context.NameConverter, null), ParentLocation);
            ((DbObjectModel) mySqlUserModel).Name = c.GetString(c.GetOrdinal("User"));
            // Host is kept in its own field and Name holds only the user part, unlike the
            // permission reader, which builds user@host strings.
            mySqlUserModel.Host = c.GetString(c.GetOrdinal("Host"));
            MySqlUserModel model = mySqlUserModel;
            // Some query branches may lack ssl_type, and GetOrdinal then throws
            // IndexOutOfRangeException. In that case the mode falls back to NotSpecified rather
            // than failing the row.
            try
            {
                string sslType = c.GetString(c.GetOrdinal("ssl_type"));
                // The comparisons ignore case. Any other value, including an empty string, maps to
                // NotSpecified.
                if (string.Compare(sslType, "ANY", true) == 0)
                    model.Authentication = AuthenticationsMode.SSL;
                else if (string.Compare(sslType, "X509", true) == 0)
                    model.Authentication = AuthenticationsMode.X509;
                else if (string.Compare(sslType, "SPECIFIED", true) == 0)
                    model.Authentication = AuthenticationsMode.CipherRequired;
                else
                    model.Authentication = AuthenticationsMode.NotSpecified;
            }
            catch (IndexOutOfRangeException)
            {
                // Only IndexOutOfRangeException is caught here. Any other exception from GetString
                // still propagates out of Read.
                model.Authentication = AuthenticationsMode.NotSpecified;
            }
            // Read repeats the property checks made in GetQuery so that it only asks for columns
            // the chosen query returned. If a property check drifts from its query branch,
            // GetOrdinal will throw.
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsAuthenticationPlugins"))
            {
                // The plugin fallback converts DefaultAuthenticationPlugin with Convert.ToString,
                // so a null property value becomes an empty string.
                model.AuthenticationString = c.GetString(c.GetOrdinal("authentication_string"));
                // When there is no plugin column, the server's default plugin name is used
                // instead.
                model.AuthenticationPlugin = c.HasColumn("plugin") ? c.GetString(c.GetOrdinal("plugin")) : Convert.ToString(((IPropertyProvider)Context.ServerInfo).GetProperty("DefaultAuthenticationPlugin"));
            }
            // Every branch selects these three limit columns, and they are read as 64-bit
            // integers. A value of 0, which MySQL uses for no limit, is copied unchanged.
            model.MaxConnections = c.GetInt64(c.GetOrdinal("max_connections"));
            model.MaxQueries = c.GetInt64(c.GetOrdinal("max_questions"));
            model.MaxUpdates = c.GetInt64(c.GetOrdinal("max_updates"));
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsGrantOptionsMaxUserConnections"))
                model.MaxUserConnections = c.GetInt64(c.GetOrdinal("max_user_connections"));
            // Only the IsMySqlRoles and SupportsPasswordExpired queries select password_expired
            // and password_lifetime.
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsPasswordExpired"))
            {
                // Only 'N' counts as not expired; any other character sets ExpireMode.Now. A
                // password_lifetime that is null, or not an int, becomes -1 and then Never. For
                // example, null gives Never, 0 gives Once and 90 gives Interval.
                if (c.GetChar(c.GetOrdinal("password_expired")) == 'N')
                {
                    int? lifetime = ((IDataRecord)c)[c.GetOrdinal("password_lifetime")] as int?;
                    model.ExpireInterval = lifetime.HasValue ? lifetime.Value : -1;
                    // A negative ExpireInterval stays on the model next to ExpireMode.Never, so -1
                    // also serves as the no-interval value.
                    if (model.ExpireInterval < 0)
                        model.ExpireMode = ExpireMode.Never;
                    else
                        model.ExpireMode = model.ExpireInterval == 0 ? ExpireMode.Once : ExpireMode.Interval;
                }
                else
                    model.ExpireMode = ExpireMode.Now;
            }
            // AccountLock is set only when the property holds and the column exists; otherwise it
            // keeps its initial value. account_locked comes from the MariaDB JSON_EXTRACT, the
            // IsMySqlRoles query or the SupportsPasswordExpired query.
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportAccountLocking") && c.HasColumn("account_locked"))
                model.AccountLock = c.GetBoolean(c.GetOrdinal("account_locked"));
            // HasColumn is also checked, since the SupportAccountLocking branch can be chosen
            // while the default_role column is absent.
            if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsDefaultRole") && c.HasColumn("default_role"))
                AddReference(model, c.GetString(c.GetOrdinal("default_role")), DbObjectType.DatabaseRole, DbObjectReferenceType.Default);
            // Once the model is filled in, it is parented under the server and then handed to
            // AddModel.
            DeterminePrivileges(c, model);
            ((DbObjectModel) model).RootUID = ((DbObjectModel) model).ParentUID = serverModel.UID;
            ((DbObjectModel) model).Parent = (IDbObjectReference) new DbObjectReference()
            {
                // Only ObjectType is set on this reference. The link to the actual server is
                // carried by the UIDs assigned just above.
                ObjectType = DbObjectType.Server
            };
            // AddModel comes last, after DeterminePrivileges and the parent UIDs are set, so a row
            // that throws earlier adds no model.
            AddModel(model, null);
        }

        /// <summary>
        /// Public, static and not readonly. The constructor reads it when passing the name to the
        /// base, so assigning it changes the name of readers created afterwards.
        /// </summary>
        public static string ReaderName = "Users";
    }
}
