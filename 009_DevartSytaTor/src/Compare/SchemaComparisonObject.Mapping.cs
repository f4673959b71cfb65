using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A schema object pair as the schema comparison wizard's table mapping page shows it.
	/// </summary>
	public partial class SchemaComparisonObject
	{
		/// <summary>
		/// Whether the object has no pair on the other side.
		/// </summary>
		public bool Unmapped
		{
			get { return Source == null || Target == null; }
		}

		/// <summary>
		/// Whether the user paired the objects rather than their names; this comparison pairs by name only.
		/// </summary>
		public bool CustomMapped
		{
			get { return false; }
		}

		/// <summary>
		/// The pairs of a table's columns; this comparison compares a table's definition as a whole, so none.
		/// </summary>
		public IList<SchemaComparisonObject> MappedSubObjects
		{
			get { return null; }
		}

		/// <summary>
		/// What the mapping of the table's columns warns of; a definition compared as a whole has none.
		/// </summary>
		public IList<WarningInfo> Warnings
		{
			get { return new WarningInfo[0]; }
		}
	}
}
