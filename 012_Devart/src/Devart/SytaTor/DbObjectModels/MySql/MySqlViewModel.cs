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

		/// <summary>
		/// Its column members, as a table's.
		/// </summary>
		public IList<IDbObjectModel> Columns
		{
			get { return Members.GetMembersOfType(DbObjectType.Column); }
		}

		public string Security { get; set; }
	}
}
