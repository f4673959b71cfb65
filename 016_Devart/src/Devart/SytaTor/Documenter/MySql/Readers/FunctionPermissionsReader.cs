/*
 * Turns the function rows of mysql.procs_priv into permission models, one per granted privilege,
 * each targeting the function inside its database and granted to a user or a role. GetQuery picks
 * one of three column sets by role flavor: the MariaDB form adds u.is_role, the MySQL form adds
 * account columns, and the plain form adds neither. In every form, the join with mysql.user keeps
 * only grants whose user and host match an account row. BeforeFetch must run before Read, because
 * Read hangs each model under the server model that BeforeFetch caches.
 */
using System;
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql.Readers
{
	internal class FunctionPermissionsReader:ModelReader
	{
		/// <summary>
		/// Holds the server root model cached by BeforeFetch; its UID becomes the RootUID and
		/// ParentUID of every permission model built here.
		/// </summary>
		private	IDbObjectModel	serverModel;	
	
		public FunctionPermissionsReader()
			: base("Function Object Permissions")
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
  WHERE pp.Routine_type = 'FUNCTION'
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
  WHERE pp.Routine_type = 'FUNCTION'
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
  WHERE pp.Routine_type = 'FUNCTION'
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
			// Proc_priv holds a comma-separated set, so "Execute,Alter Routine" yields two models,
			// EXECUTE and ALTER ROUTINE.
			var permissions = reader.GetString(reader.GetOrdinal(@"Proc_priv")).Split(',');
			foreach (var permission in permissions)
			{
				var o	=	new MySqlPermissionModel(new ObjectModelName(Context.NameConverter, null), ParentLocation);
				o.PermissionType = permission.ToUpperInvariant();
				
				// Target
				var parentRoutineName = reader.GetString(reader.GetOrdinal("Routine_name"));
				o.Target					=	GetReference(parentRoutineName, DbObjectType.Function);

				var databaseName = reader.GetString(reader.GetOrdinal("Db"));
				o.Target.Parent		=	GetReference(databaseName, DbObjectType.Database);
				
				// Grantee as user
				var user	=	reader.GetString(reader.GetOrdinal("User"));
				var host	=	reader.GetString(reader.GetOrdinal("Host"));

				// Role grantees become DatabaseRole references; everything else is treated as a
				// user account named user@host.
				if (IsUserRole(reader))
				{
					// MySQL roles are named user@host, while MariaDB roles go by the user name
					// alone.
					var grantee	=	IsMySqlRoles	?	user + "@" + host : user;
					o.Grantee	=	GetReference(grantee, DbObjectType.DatabaseRole,
						DbObjectReferenceType.Defined | DbObjectReferenceType.Store);
				}
				else
				{
					o.Grantee	=	GetReference(string.Format("{0}@{1}", user, host), DbObjectType.User,
						DbObjectReferenceType.Defined | DbObjectReferenceType.Store);
				}

				// Each permission is parented to the server, and the function appears only as its
				// Target.
				o.RootUID		=	o.ParentUID	=	serverModel.UID;
				o.Parent		=	new DbObjectReference { ObjectType = DbObjectType.Server };
                                    
				AddModel(o);
			}
		}
	}
}
