namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of an event in a MySQL database.
	/// </summary>
	public class MySqlEventModel : SourceObjectModel
	{
		public MySqlEventModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Event; }
		}
	}
}
