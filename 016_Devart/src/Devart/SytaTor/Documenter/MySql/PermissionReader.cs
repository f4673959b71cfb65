/*
 * Base class for readers that turn the privilege flag columns of a row into system privileges on a
 * principal model. DeterminePrivileges walks every column of the current row. Through a lazily
 * built map from column names to privilege names, it adds each privilege whose flag is 'Y'.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql
{
	// Class: PermissionReader
	internal abstract class PermissionReader : ModelReader
	{
		/// <summary>
		/// Null until the SystemPrivilegesDictionary getter first runs; after that it holds the 32
		/// column-to-privilege pairs.
		/// </summary>
		private Dictionary<string, string> systemPrivilegesDictionary;

		// Constructor: PermissionReader
		public PermissionReader(string className)
			: base(className)
		{
		}

		// Property: SystemPrivilegesDictionary
		private Dictionary<string, string> SystemPrivilegesDictionary
		{
			get
			{
				// Built on first use and then reused for every later row and call.
				if (systemPrivilegesDictionary == null)
					systemPrivilegesDictionary = new Dictionary<string, string>(32, StringComparer.OrdinalIgnoreCase)
					{
						{ "Select_priv", "SELECT" },
						{ "Insert_priv", "INSERT" },
						{ "Update_priv", "UPDATE" },
						{ "Delete_priv", "DELETE" },
						{ "Create_priv", "CREATE" },
						{ "Drop_priv", "DROP" },
						{ "Reload_priv", "RELOAD" },
						{ "Shutdown_priv", "SHUTDOWN" },
						{ "Process_priv", "PROCESS" },
						{ "File_priv", "FILE" },
						{ "Grant_priv", "GRANT" },
						{ "References_priv", "REFERENCES" },
						{ "Index_priv", "INDEX" },
						{ "Alter_priv", "ALTER" },
						{ "Show_db_priv", "SHOW DATABASES" },
						{ "Super_priv", "SUPER" },
						{ "Create_tmp_table_priv", "CREATE TEMPORARY TABLES" },
						{ "Lock_tables_priv", "LOCK TABLES" },
						{ "Execute_priv", "EXECUTE" },
						{ "Repl_client_priv", "REPLICATION CLIENT" },
						{ "Repl_slave_priv", "REPLICATION SLAVE" },
						{ "Create_view_priv", "CREATE VIEW" },
						{ "Show_view_priv", "SHOW VIEW" },
						{ "Create_routine_priv", "CREATE ROUTINE" },
						{ "Alter_routine_priv", "ALTER ROUTINE" },
						{ "Create_user_priv", "CREATE USER" },
						{ "Trigger_priv", "TRIGGER" },
						{ "Event_priv", "EVENT" },
						{ "Create_tablespace_priv", "CREATE TABLESPACE" },
						{ "Create_Role_priv", "CREATE ROLE" },
						{ "Drop_Role_priv", "DROP ROLE" },
						{ "Delete_history_priv", "DELETE HISTORY" }
					};
				return systemPrivilegesDictionary;
			}
		}

		// Function: DeterminePrivileges
		protected void DeterminePrivileges(IDataReader reader, MySqlPrincipalModel model)
		{
			// Columns are matched by name, so the query may return them in any order and may
			// include unrelated columns, which are skipped.
			for (int i = 0; i < reader.FieldCount; i++)
			{
				string columnName = reader.GetName(i);

				// GetChar is called only for mapped columns, so unrelated columns of other types
				// are never read as chars. For example, a Select_priv column holding 'Y' adds
				// SELECT, and 'N' adds nothing.
				string privilege;
				// Key lookup ignores case, so the column names need not match the dictionary keys
				// exactly, for example Create_role_priv.
				if (SystemPrivilegesDictionary.TryGetValue(columnName, out privilege) && reader.GetChar(i) == 'Y')
					model.AddSystemPrivilege(privilege);
			}
		}
	}
}
