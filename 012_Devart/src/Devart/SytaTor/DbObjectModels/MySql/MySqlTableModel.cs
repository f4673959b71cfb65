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

		public string Engine { get; set; }

		public string Collation { get; set; }

		public string Charset { get; set; }

		/// <summary>
		/// The CONNECTION of a FEDERATED table.
		/// </summary>
		public string Connection { get; set; }
	}
}
