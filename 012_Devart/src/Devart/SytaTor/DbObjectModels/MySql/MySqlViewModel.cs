using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a view in a MySQL database.
	/// </summary>
	public class MySqlViewModel : MySqlSourceObjectModel
	{
		public MySqlViewModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.View; }
		}

		public string CheckOptionValue { get; set; }

		public IList<IDbObjectModel> Columns { get; } = new List<IDbObjectModel>();

		public string Security { get; set; }
	}
}
