namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a column of a MySQL table or view.
	/// </summary>
	public class MySqlColumnModel : ColumnModel
	{
		public MySqlColumnModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}
	}
}
