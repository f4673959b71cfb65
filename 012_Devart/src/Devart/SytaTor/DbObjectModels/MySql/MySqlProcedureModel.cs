namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a stored procedure in a MySQL database.
	/// </summary>
	public class MySqlProcedureModel : MySqlStoredRoutineModel
	{
		public MySqlProcedureModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Procedure; }
		}
	}
}
