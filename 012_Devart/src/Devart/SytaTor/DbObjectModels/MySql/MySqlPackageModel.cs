namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a MariaDB package (Oracle mode); its routines are its members and its body is referred to.
	/// </summary>
	public class MySqlPackageModel : MySqlStoredRoutineModel
	{
		public MySqlPackageModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Package; }
		}

		public IDbObjectReference Body { get; set; }
	}
}
