namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// A MySQL data type as written ("varchar(20)"), with the character set and collation it is given.
	/// </summary>
	public class MySqlDataTypeModel : DbObjectModel, IDataTypeModel
	{
		public MySqlDataTypeModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.DataType; }
		}

		public string CharSet { get; set; }

		public string Collate { get; set; }
	}
}
