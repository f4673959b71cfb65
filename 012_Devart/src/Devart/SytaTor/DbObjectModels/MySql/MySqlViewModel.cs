namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a view in a MySQL database.
	/// </summary>
	public class MySqlViewModel : SourceObjectModel
	{
		public MySqlViewModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.View; }
		}
	}
}
