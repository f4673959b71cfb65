using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.Compare.Model
{
	/// <summary>
	/// A named set of objects filter rows (a file path, or one of the unsaved names). The first
	/// row stands for all object types; its rule applies to every object.
	/// </summary>
	public class FiltersCollection : List<FilterViewModel>
	{
		public const string AllObjectTypes = "All object types";

		public string Name { get; set; }

		/// <summary>
		/// Changed since it was loaded or saved.
		/// </summary>
		public bool Modified { get; set; }

		public FiltersCollection Copy()
		{
			FiltersCollection copy = new FiltersCollection { Name = Name, Modified = Modified };
			copy.AddRange(this.Select(f => f.Copy()));
			return copy;
		}

		/// <summary>
		/// The same rows in the same order, whatever the names of the two sets.
		/// </summary>
		public override bool Equals(object obj)
		{
			FiltersCollection other = obj as FiltersCollection;
			if (other == null || other.Count != Count)
				return false;
			for (int i = 0; i < Count; i++)
				if (!this[i].SameAs(other[i]))
					return false;
			return true;
		}

		public override int GetHashCode()
		{
			return Count;
		}

		/// <summary>
		/// The rows as one condition in the grid's filter syntax over its columns ([ObjectType],
		/// [SourceObject], [TargetObject]...): an unchecked type's objects are left out, a type's
		/// rule includes or excludes the objects of that type it matches, and the rule of all
		/// object types applies to all. Empty when nothing is left out.
		/// </summary>
		public string Filter
		{
			get
			{
				List<string> parts = new List<string>();
				foreach (FilterViewModel row in this)
				{
					bool all = row.Name.ObjectName == AllObjectTypes;
					string rule = string.IsNullOrEmpty(row.Filter) ? null : (row.Include ? "(" + row.Filter + ")" : "NOT (" + row.Filter + ")");
					if (all)
					{
						if (rule != null)
							parts.Add(rule);
						continue;
					}
					string type = "[ObjectType] <> '" + row.Name.ObjectName.Replace("'", "''") + "'";
					if (row.Checked == false)
						parts.Add(type);
					else if (rule != null)
						parts.Add("(" + type + " OR " + rule + ")");
				}
				StringBuilder filter = new StringBuilder();
				foreach (string part in parts)
					filter.Append(filter.Length == 0 ? string.Empty : " AND ").Append(part);
				return filter.ToString();
			}
		}

		/// <summary>
		/// The rows of the table (with the columns the filter names) that the filter keeps.
		/// </summary>
		public ISet<DataRow> Select(DataTable table)
		{
			string filter = Filter;
			return new HashSet<DataRow>(string.IsNullOrEmpty(filter) ? table.Rows.Cast<DataRow>() : table.Select(filter));
		}
	}
}
