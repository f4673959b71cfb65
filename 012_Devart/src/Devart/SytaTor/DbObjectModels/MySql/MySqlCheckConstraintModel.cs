namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a check constraint of a MySQL table.
	/// </summary>
	public class MySqlCheckConstraintModel : CheckConstraintModel
	{
		public MySqlCheckConstraintModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}
	}
}
