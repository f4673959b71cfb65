namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// A procedure or function a MariaDB package declares.
	/// </summary>
	public class MySqlPackageRoutineDeclarationModel : SourceObjectModel
	{
		public MySqlPackageRoutineDeclarationModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Procedure; }
		}
	}
}
