/*
 * Reads MySQL user accounts from mysql.user into MySqlUserModel objects for the Users category.
 * GetQuery picks one SELECT text by testing server capabilities in a fixed order, and the first
 * test that passes decides which columns the rows carry. BeforeFetch caches the server root model,
 * which Read uses as parent and root of every user, so BeforeFetch must run before Read. Read maps
 * each row, reading optional columns only when the matching server property is supported, and ends
 * by calling ET with the finished model.
 */
using System;
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.Shell;

namespace MySqlDocumenter
{
	internal class UserProvider : xmH
	{
		/// <summary>
		/// Server root model cached by BeforeFetch; its UID becomes ParentUID and RootUID of each
		/// user, and it stays null until BeforeFetch has run.
		/// </summary>
		private IDbObjectModel serverModel;

		/// <summary>
		/// Name handed to the base constructor; because the field is a mutable static, a change
		/// affects only providers created after it.
		/// </summary>
		public static string CategoryName = "Users";

		public override string GetQuery(string name)
		{
			// When Em2() is false the provider yields an empty string, not null, as its query.
			if (!Em2())
			{
				return string.Empty;
			}
			// Only this branch joins mysql.global_priv on User and Host and takes account_locked
			// from its JSON Priv column; it needs both Lmi() and SupportAccountLocking. The column
			// sets differ from branch to branch, so reordering these tests changes which columns
			// Read finds.
			if (Lmi() && Context.ServerInfo.IsPropertySupported("SupportAccountLocking"))
			{
				return "SELECT\r\n  u.User,\r\n  u.Host,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv,\r\n  u.Delete_history_priv,\r\n  u.default_role,\r\n  JSON_EXTRACT(gp.Priv, '$.account_locked') AS account_locked\r\nFROM mysql.user u\r\n  JOIN mysql.global_priv gp\r\n    ON u.User = gp.User\r\n    AND u.Host = gp.Host\r\nWHERE BINARY u.is_role = BINARY 'N'\r\nORDER BY u.User, u.Host;";
			}
			// Same columns as above minus account_locked; rows flagged as roles are excluded by
			// the binary is_role = 'N' test, here and in the next two branches.
			if (Context.ServerInfo.IsPropertySupported("SupportsDeleteHistoryPrivileges"))
			{
				return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv,\r\n  u.Delete_history_priv,\r\n  u.default_role\r\nFROM mysql.user u\r\nWHERE BINARY u.is_role = BINARY 'N'\r\nORDER BY USER, HOST;";
			}
			// Drops Delete_history_priv but keeps default_role, which Read looks up only when the
			// column is present.
			if (Context.ServerInfo.IsPropertySupported("SupportsDefaultRole"))
			{
				return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv,\r\n  u.default_role\r\nFROM mysql.user u\r\nWHERE BINARY u.is_role = BINARY 'N'\r\nORDER BY USER, HOST;";
			}
			// Neither Delete_history_priv nor default_role, still filtering out roles.
			if (dmu())
			{
				return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv\r\nFROM mysql.user u\r\nWHERE BINARY u.is_role = BINARY 'N'\r\nORDER BY USER, HOST;";
			}
			// Adds password_expired, password_lifetime, account_locked and the role privileges,
			// and skips only rows that are locked, expired and have an empty authentication string
			// all at once.
			if (kmf())
			{
				return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.password_expired,\r\n  u.password_lifetime,\r\n  u.account_locked,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv,\r\n  u.Create_Role_priv,\r\n  u.Drop_Role_priv\r\nFROM mysql.user u\r\nWHERE account_locked <> 'Y' OR password_expired <> 'Y' OR authentication_string <> ''\r\nORDER BY USER, HOST;";
			}
			// Same password and locking columns without the role privileges and without any row
			// filter.
			if (Context.ServerInfo.IsPropertySupported("SupportsPasswordExpired"))
			{
				return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.password_expired,\r\n  u.password_lifetime,\r\n  u.account_locked,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv\r\nFROM mysql.user u\r\nORDER BY USER, HOST;";
			}
			// From here on the password-expiry and locking columns are gone; authentication_string
			// and plugin remain.
			if (Context.ServerInfo.IsPropertySupported("SupportsAuthenticationPlugins"))
			{
				return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.authentication_string,\r\n  u.plugin,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv,\r\n  u.Create_tablespace_priv\r\nFROM mysql.user u\r\nORDER BY USER, HOST;";
			}
			// Without authentication plugins the query ends at Event_priv and Trigger_priv; the
			// next two branches drop Event_priv, then Trigger_priv.
			if (Context.ServerInfo.IsPropertySupported("Event"))
			{
				return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Event_priv,\r\n  u.Trigger_priv\r\nFROM mysql.user u\r\nORDER BY USER, HOST;";
			}
			if (Context.ServerInfo.IsPropertySupported("SupportsTriggerPrivilege"))
			{
				return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv,\r\n  u.Trigger_priv\r\nFROM mysql.user u\r\nORDER BY USER, HOST;";
			}
			if (Context.ServerInfo.IsPropertySupported("SupportsGrantOptionsMaxUserConnections"))
			{
				return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.max_user_connections,\r\n  u.ssl_type,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv,\r\n  u.Create_view_priv,\r\n  u.Show_view_priv,\r\n  u.Create_routine_priv,\r\n  u.Alter_routine_priv,\r\n  u.Create_user_priv\r\nFROM mysql.user u\r\nORDER BY USER, HOST;";
			}
			// Fallback when no tested property is supported: no max_user_connections and no view,
			// routine or user-creation privileges.
			return "SELECT\r\n  u.USER,\r\n  u.HOST,\r\n  u.max_connections,\r\n  u.max_questions,\r\n  u.max_updates,\r\n  u.ssl_type,\r\n  u.Select_priv,\r\n  u.Insert_priv,\r\n  u.Update_priv,\r\n  u.Delete_priv,\r\n  u.Create_priv,\r\n  u.Drop_priv,\r\n  u.Reload_priv,\r\n  u.Shutdown_priv,\r\n  u.Process_priv,\r\n  u.File_priv,\r\n  u.Grant_priv,\r\n  u.References_priv,\r\n  u.Index_priv,\r\n  u.Alter_priv,\r\n  u.Show_db_priv,\r\n  u.Super_priv,\r\n  u.Create_tmp_table_priv,\r\n  u.Lock_tables_priv,\r\n  u.Execute_priv,\r\n  u.Repl_client_priv,\r\n  u.Repl_slave_priv\r\nFROM mysql.user u\r\nORDER BY USER, HOST;";
		}

		public UserProvider()
			: base(CategoryName)
		{
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			// Must follow the base call and come before any Read, since Read dereferences
			// serverModel.
			serverModel = Context.GetRootModel(DbObjectType.Server);
		}

		public override void Read(IDataReader reader)
		{
			// User plus Host identify the account, so one user name with two hosts yields two
			// separate models.
			MySqlUserModel newUser = new MySqlUserModel(new ObjectModelName(Context.NameConverter, (IServerInformation)null), J4());
			((DbObjectModel)newUser).Name = reader.GetString(reader.GetOrdinal("User"));
			newUser.Host = reader.GetString(reader.GetOrdinal("Host"));
			MySqlUserModel user = newUser;
			try
			{
				// ssl_type is compared case-insensitively: ANY, X509 and SPECIFIED map to their
				// modes, and any other text, including an empty string, maps to None.
				string sslType = reader.GetString(reader.GetOrdinal("ssl_type"));
				if (string.Compare(sslType, "ANY", ignoreCase: true) == 0)
				{
					user.Authentication = AuthenticationsMode.Any;
				}
				else if (string.Compare(sslType, "X509", ignoreCase: true) == 0)
				{
					user.Authentication = AuthenticationsMode.X509;
				}
				else if (string.Compare(sslType, "SPECIFIED", ignoreCase: true) == 0)
				{
					user.Authentication = AuthenticationsMode.Specified;
				}
				else
				{
					user.Authentication = AuthenticationsMode.None;
				}
			}
			catch (IndexOutOfRangeException)
			{
				// GetOrdinal throws IndexOutOfRangeException when the result set lacks ssl_type,
				// and that case is treated the same as no SSL requirement.
				user.Authentication = AuthenticationsMode.None;
			}
			// Every query from the authentication-plugin branch upward selects these columns; if
			// plugin is missing, the server's DefaultAuthenticationPlugin property is used,
			// converted to text.
			if (Context.ServerInfo.IsPropertySupported("SupportsAuthenticationPlugins"))
			{
				user.AuthenticationString = reader.GetString(reader.GetOrdinal("authentication_string"));
				user.AuthenticationPlugin = (reader.HasColumn("plugin") ? reader.GetString(reader.GetOrdinal("plugin")) : Convert.ToString(Context.ServerInfo.GetProperty("DefaultAuthenticationPlugin")));
			}
			// These three limits appear in every query variant, so they are read without a
			// capability test.
			user.MaxConnections = reader.GetInt64(reader.GetOrdinal("max_connections"));
			user.MaxQueries = reader.GetInt64(reader.GetOrdinal("max_questions"));
			user.MaxUpdates = reader.GetInt64(reader.GetOrdinal("max_updates"));
			// max_user_connections is absent only from the fallback query, hence the same property
			// test used in GetQuery.
			if (Context.ServerInfo.IsPropertySupported("SupportsGrantOptionsMaxUserConnections"))
			{
				user.MaxUserConnections = reader.GetInt64(reader.GetOrdinal("max_user_connections"));
			}
			if (Context.ServerInfo.IsPropertySupported("SupportsPasswordExpired"))
			{
				// password_expired 'N' means the rule comes from password_lifetime; any other
				// character sets Manual.
				if (reader.GetChar(reader.GetOrdinal("password_expired")) == 'N')
				{
					// The as int? test turns DBNull, or a value boxed as any type other than int,
					// into -1, which selects Default; 0 selects Never, and a positive value such
					// as 90 selects Interval with ExpireInterval 90.
					if ((user.ExpireInterval = reader[reader.GetOrdinal("password_lifetime")] as int? ?? (-1)) < 0)
					{
						user.ExpireMode = ExpireMode.Default;
					}
					else
					{
						user.ExpireMode = ((user.ExpireInterval != 0) ? ExpireMode.Interval : ExpireMode.Never);
					}
				}
				else
				{
					user.ExpireMode = ExpireMode.Manual;
				}
			}
			if (Context.ServerInfo.IsPropertySupported("SupportAccountLocking"))
			{
				// account_locked is selected by the global_priv query and by the two
				// password-expiry queries.
				user.AccountLock = reader.GetBoolean(reader.GetOrdinal("account_locked"));
			}
			// The column check keeps rows from queries without default_role from failing on lookup
			// even when the server reports default-role support.
			if (Context.ServerInfo.IsPropertySupported("SupportsDefaultRole") && reader.HasColumn("default_role"))
			{
				aG(user, reader.GetString(reader.GetOrdinal("default_role")), DbObjectType.DatabaseRole, DbObjectReferenceType.DefaultRole);
			}
			// After the emX call, parent and root both become the cached server model's UID and
			// the Parent reference records the Server type, so serverModel must already be set.
			emX(reader, user);
			((DbObjectModel)user).RootUID = (((DbObjectModel)user).ParentUID = serverModel.UID);
			((DbObjectModel)user).Parent = new DbObjectReference
			{
				ObjectType = DbObjectType.Server
			};
			// The user is passed to ET only once its parent links are complete.
			ET(user, null);
		}
	}
}
