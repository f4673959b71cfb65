namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a foreign key of a MySQL table and its ON DELETE and ON UPDATE rules.
	/// </summary>
	public class MySqlForeignKeyModel : ForeignKeyModel
	{
		public MySqlForeignKeyModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public string DeleteRule { get; set; }

		public string UpdateRule { get; set; }
	}
}
