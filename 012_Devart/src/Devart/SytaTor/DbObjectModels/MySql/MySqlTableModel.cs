namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a table in a MySQL database; its valid name is its name, quoted where it needs to be.
	/// </summary>
	public class MySqlTableModel : TableModel
	{
		public MySqlTableModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override string ValidName
		{
			get { return new Common.MySql.MySqlSchemaObjectNameConverter().Validate(Name, null); }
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
