/*
 * Builds permission models from the procedure rows of mysql.procs_priv, one per privilege listed
 * in a row, each aimed at a procedure within its database. GetQuery chooses the column set by role
 * flavor: MariaDB adds u.is_role, MySQL adds account columns, and otherwise only the grant columns
 * are read. In every form, the inner join with mysql.user drops grants whose user and host have no
 * account row. Read depends on the server model cached by BeforeFetch, so that call has to come
 * first.
 */
using System;
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql.Readers
{
	internal class ProcedurePermissionsReader:ModelReader
	{
		/// <summary>
		/// Holds the server root model set in BeforeFetch; Read copies its UID into RootUID and
		/// ParentUID of each permission.
		/// </summary>
		private	IDbObjectModel	serverModel;
      
		public ProcedurePermissionsReader()
			: base("Procedure Object Permissions")
		{
		}

		public override string GetQuery(string databaseName)
		{
			if (!EventsEnabled)
			{
				return string.Empty;
			}

			if (IsMariaDbRoles)
			{
				return string.Format(
					@"SELECT pp.Host,
  pp.User,
  pp.Proc_priv,
  pp.Db,
  pp.Routine_name,
  u.is_role
  FROM mysql.procs_priv pp 
  JOIN mysql.user u ON u.user = pp.user AND u.host = pp.host
  WHERE pp.Routine_type = 'PROCEDURE'
ORDER BY pp.user, pp.Host;"
   							);
			}

		    if (IsMySqlRoles)
			{
				return string.Format(
					@"SELECT pp.Host,
  pp.User,
  pp.Proc_priv,
  pp.Db,
  pp.Routine_name,
  u.account_locked,
  u.password_expired,
  u.authentication_string
  FROM mysql.procs_priv pp 
  JOIN mysql.user u ON u.user = pp.user AND u.host = pp.host
  WHERE pp.Routine_type = 'PROCEDURE'
ORDER BY pp.user, pp.Host;"
   							);
			}

			return string.Format(
   				@"SELECT pp.Host,
  pp.User,
  pp.Proc_priv,
  pp.Db,
  pp.Routine_name
  FROM mysql.procs_priv pp 
  JOIN mysql.user u ON u.user = pp.user AND u.host = pp.host
  WHERE pp.Routine_type = 'PROCEDURE'
ORDER BY pp.user, pp.Host;"
   							);
		}
        
		public override void BeforeFetch()
		{
			base.BeforeFetch();
			serverModel	=	Context.GetRootModel(DbObjectType.Server);
		}

		public override void Read(IDataReader reader)
		{
			// Each entry in the comma-separated Proc_priv value becomes its own model, so
			// "Execute,Grant" gives EXECUTE and GRANT.
			var permissions = reader.GetString(reader.GetOrdinal(@"Proc_priv")).Split(',');
			foreach (var permission in permissions)
			{
				var o	=	new MySqlPermissionModel(new ObjectModelName(Context.NameConverter, null), ParentLocation);
				o.PermissionType = permission.ToUpperInvariant();
				
				// Target
				var parentRoutineName = reader.GetString(reader.GetOrdinal("Routine_name"));
				o.Target					=	GetReference(parentRoutineName, DbObjectType.Procedure);

				var databaseName = reader.GetString(reader.GetOrdinal("Db"));
				o.Target.Parent		=	GetReference(databaseName, DbObjectType.Database);
				
				// Grantee as user
				var user	=	reader.GetString(reader.GetOrdinal("User"));
				var host	=	reader.GetString(reader.GetOrdinal("Host"));

				// A grantee recognised as a role gets a DatabaseRole reference; any other grantee
				// is a user account referenced as user@host.
				if (IsUserRole(reader))
				{
					// Role names include the host under MySQL roles but not under MariaDB roles.
					var grantee	=	IsMySqlRoles	?	user + "@" + host : user;
					o.Grantee	=	GetReference(grantee, DbObjectType.DatabaseRole,
						DbObjectReferenceType.Defined | DbObjectReferenceType.Store);
				}
				else
				{
					o.Grantee	=	GetReference(string.Format("{0}@{1}", user, host), DbObjectType.User,
						DbObjectReferenceType.Defined | DbObjectReferenceType.Store);
				}

				// The permission sits under the server, while the procedure is reached only
				// through Target.
				o.RootUID		=	o.ParentUID	=	serverModel.UID;
				o.Parent		=	new DbObjectReference { ObjectType = DbObjectType.Server };
                                    
				AddModel(o);
			}
		}
	}
}
