using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// A MySQL account or role: its host, the global privileges it holds, the object permissions granted to it and the roles granted to it.
	/// </summary>
	public abstract class MySqlPrincipalModel : DbObjectModel
	{
		protected MySqlPrincipalModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public string Host { get; set; }

		public IList<string> SystemPrivileges { get; } = new List<string>();

		public IList<IDbObjectModel> Permissions { get; } = new List<IDbObjectModel>();

		public IList<IDbObjectModel> RolePrivileges { get; } = new List<IDbObjectModel>();

		public void AddSystemPrivilege(string privilege)
		{
			SystemPrivileges.Add(privilege);
		}

		/// <summary>
		/// Adds a permission granted to the principal.
		/// </summary>
		public void AddPermission(IDbObjectModel permission)
		{
			Permissions.Add(permission);
		}
	}
}
