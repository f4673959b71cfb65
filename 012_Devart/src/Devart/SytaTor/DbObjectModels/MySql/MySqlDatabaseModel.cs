namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a MySQL database, the root the object readers put tables, views and routines under.
	/// </summary>
	public class MySqlDatabaseModel : DbObjectModel
	{
		public MySqlDatabaseModel(ObjectModelName name, ILocation location, IServerInformation serverInformation)
			: base(name, location)
		{
			ServerInformation = serverInformation;
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Database; }
		}

		public IServerInformation ServerInformation { get; }

		public string Collation { get; set; }

		public string CharacterSet { get; set; }
	}
}
