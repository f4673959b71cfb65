using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// A table: its columns are its column members, in the order they were added.
	/// </summary>
	public class TableModel : DbObjectModel, ITableModel
	{
		public TableModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Table; }
		}

		public virtual string ValidName
		{
			get { return Name; }
		}

		public IEnumerable<IColumnModel> Columns
		{
			get { return Members.OfType<IColumnModel>(); }
		}

		public IList<IIndexModel> Indexes { get; } = new List<IIndexModel>();

		/// <summary>
		/// The primary key, if the table has one.
		/// </summary>
		public IDbObjectModel PrimaryKey { get; set; }
	}
}
