namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a stored function in a MySQL database.
	/// </summary>
	public class MySqlFunctionModel : MySqlStoredRoutineModel
	{
		public MySqlFunctionModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Function; }
		}
	}
}
