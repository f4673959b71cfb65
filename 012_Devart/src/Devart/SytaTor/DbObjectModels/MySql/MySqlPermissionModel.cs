namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// A grant: who it is granted to, on what (and which column), the privileges, and whether it may be passed on (WITH ADMIN OPTION).
	/// </summary>
	public class MySqlPermissionModel : DbObjectModel
	{
		public MySqlPermissionModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Permission; }
		}

		public IDbObjectReference Grantee { get; set; }

		public IDbObjectReference Target { get; set; }

		public IDbObjectReference TargetColumn { get; set; }

		public string PermissionType { get; set; }

		public bool WithAdminOption { get; set; }
	}
}
