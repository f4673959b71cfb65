namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of the body of a MariaDB package.
	/// </summary>
	public class MySqlPackageBodyModel : MySqlStoredRoutineModel
	{
		public MySqlPackageBodyModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.PackageBody; }
		}
	}
}
