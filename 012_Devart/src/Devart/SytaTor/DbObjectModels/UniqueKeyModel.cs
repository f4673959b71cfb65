using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// The model of a unique key of a table (the primary key among them) and its columns.
	/// </summary>
	public class UniqueKeyModel : DbObjectModel
	{
		public UniqueKeyModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Index; }
		}

		public IList<IDbObjectReference> Columns { get; } = new List<IDbObjectReference>();

		public bool IsPrimary { get; set; }
	}
}
