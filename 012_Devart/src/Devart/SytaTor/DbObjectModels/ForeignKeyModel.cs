using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// The model of a foreign key of a table; its columns and the columns they refer to are its column references.
	/// </summary>
	public class ForeignKeyModel : DbObjectModel
	{
		public ForeignKeyModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.ForeignKey; }
		}

		/// <summary>
		/// The table the key refers to.
		/// </summary>
		public IDbObjectReference TargetTable { get; set; }

		/// <summary>
		/// The key's own columns: its referencing-column references.
		/// </summary>
		public IEnumerable<IDbObjectReference> GetOwnColumns()
		{
			return References.Where(reference => reference.ReferenceType == DbObjectReferenceType.ForeignKeyReferencingColumn);
		}
	}
}
