/*
 * Records which roles have been granted to which accounts, with one permission model per row: the
 * account is the Grantee, the role is the Target, and the admin flag is carried over. The MySQL
 * query reads mysql.role_edges and renames its TO_ and FROM_ columns, so Read can use the same
 * User, Host, Role and Admin_option names as the mysql.roles_mapping query used otherwise.
 * BeforeFetch caches the server model that Read needs for parenting.
 */
using System;
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql.Readers
{
	internal class RoleGrantsReader:ModelReader
	{
		/// <summary>
		/// Holds the server root model from BeforeFetch, whose UID parents every role grant.
		/// </summary>
		private	Devart.SytaTor.IDbObjectModel	serverModel;
	
		public RoleGrantsReader()
			: base("Role Object Permissions for User")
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
   						@"SELECT Host, User, Role, Admin_option 
  FROM mysql.roles_mapping t
ORDER BY t.User"
						);
			}
		
			if (IsMySqlRoles)
			{
				return string.Format(
						@"SELECT 
  TO_HOST as Host,
  TO_USER as User,
  FROM_USER as Role,
  FROM_HOST,
  WITH_ADMIN_OPTION as Admin_option 
  FROM mysql.role_edges t
ORDER BY t.TO_USER"
						);
			}
				
			return string.Format(
   					@"SELECT Host, User, Role, Admin_option 
  FROM mysql.roles_mapping t
ORDER BY t.User"
						);
		}
        
		public override void BeforeFetch()
		{
			base.BeforeFetch();
			serverModel = Context.GetRootModel(Devart.SytaTor.DbObjectType.Server);
		}

		public override void Read(IDataReader reader)
		{
			var o = new MySqlPermissionModel(new ObjectModelName(Context.NameConverter, null), ParentLocation);
			
			// Grantee as user
			var user = reader.GetString(reader.GetOrdinal("User"));
			var host = reader.GetString(reader.GetOrdinal("Host"));
			// The grantee is always an account named user@host, whichever query ran.
			o.Grantee = GetReference(string.Format("{0}@{1}", user, host), Devart.SytaTor.DbObjectType.User,
			                            DbObjectReferenceType.Defined | DbObjectReferenceType.Store);
			
			// Admin_option
			o.WithAdminOption = reader.GetBoolean(reader.GetOrdinal("Admin_option"));
			
			// Target
			if (IsMySqlRoles)
			{
				var roleName = reader.GetString(reader.GetOrdinal("Role")) + "@" + reader.GetString(reader.GetOrdinal("FROM_HOST"));
				o.Target = GetReference(roleName, Devart.SytaTor.DbObjectType.DatabaseRole);
			}
			else if (IsMariaDbRoles)
			{
				var roleName = reader.GetString(reader.GetOrdinal("Role"));
				o.Target = GetReference(roleName, Devart.SytaTor.DbObjectType.DatabaseRole);
			}
                                                
			o.RootUID		= o.ParentUID = serverModel.UID;
			o.Parent		= new DbObjectReference { ObjectType = Devart.SytaTor.DbObjectType.Server };
                                    
			AddModel(o);

		}
	}
}
