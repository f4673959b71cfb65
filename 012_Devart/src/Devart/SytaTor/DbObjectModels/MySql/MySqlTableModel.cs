namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a table in a MySQL database.
	/// </summary>
	public class MySqlTableModel : DbObjectModel
	{
		public MySqlTableModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Table; }
		}
	}
}
