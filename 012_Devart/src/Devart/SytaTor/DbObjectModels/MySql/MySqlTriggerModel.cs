namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a trigger in a MySQL database.
	/// </summary>
	public class MySqlTriggerModel : SourceObjectModel
	{
		public MySqlTriggerModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Trigger; }
		}
	}
}
