namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a unique or primary key of a MySQL table.
	/// </summary>
	public class MySqlUniqueKeyModel : UniqueKeyModel
	{
		public MySqlUniqueKeyModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}
	}
}
