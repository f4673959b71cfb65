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
		/// Whether the user paired the objects rather than their names: a pair of two names.
		/// </summary>
		public bool CustomMapped
		{
			get { return Source != null && Target != null && !string.Equals(Source.Name, Target.Name, System.StringComparison.OrdinalIgnoreCase); }
		}

		/// <summary>
		/// The pairs of a table's columns (each a comparison object of two columns), as the mapping made them by
		/// name or the column mapping dialog set them; null when none. A pair of two names is synchronized by
		/// renaming the target's column.
		/// </summary>
		public IList<SchemaComparisonObject> MappedSubObjects { get; set; }

		/// <summary>
		/// Whether the user set the column pairs in the column mapping dialog.
		/// </summary>
		public bool CustomMappedSubObjects { get; set; }

		/// <summary>
		/// Pairs the columns of a table pair by name (as the target server compares them: ignoring case).
		/// </summary>
		public void MapColumnsByName()
		{
			MappedSubObjects = null;
			if (ObjectType != "Table" || Source == null || Target == null)
				return;
			List<SchemaComparisonObject> pairs = new List<SchemaComparisonObject>();
			foreach (SchemaObjectDefinition column in ((DbObjects.IDbTable)Source).Columns)
			{
				SchemaObjectDefinition target = (SchemaObjectDefinition)((DbObjects.IDbTable)Target).Columns[column.Name];
				if (target != null)
					pairs.Add(new SchemaComparisonObject(column, target));
			}
			MappedSubObjects = pairs.Count == 0 ? null : pairs;
		}

		/// <summary>
		/// The target's columns the pairs give another name: the target's name to the source's.
		/// </summary>
		public IDictionary<string, string> GetRenamedColumns()
		{
			Dictionary<string, string> renamed = new Dictionary<string, string>();
			foreach (SchemaComparisonObject pair in MappedSubObjects ?? new SchemaComparisonObject[0])
			{
				if (pair.Source.Name != pair.Target.Name)
					renamed[pair.Target.Name] = pair.Source.Name;
			}
			return renamed;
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
