using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The mapping of a table pair as the data comparison wizard's mapping page edits it: the key its rows are matched
	/// by (one of the keys both sides have, or columns chosen by the user: "Columns") and the columns compared.
	/// </summary>
	public partial class DataComparisonObject : ICloneable
	{
		public const string CustomKeyName = "Columns";

		private IList<string> chosenKeyColumns;
		private string uniqueKey;
		private List<ColumnComparisonObject> mappedColumns;

		/// <summary>
		/// The keys the rows can be matched by: each key of the source whose columns the target has under the same
		/// key name, then "Columns" (the key columns chosen now).
		/// </summary>
		public IDictionary<string, IList<string>> UniqueKeys
		{
			get
			{
				Dictionary<string, IList<string>> keys = new Dictionary<string, IList<string>>(StringComparer.OrdinalIgnoreCase);
				if (Source != null && Target != null)
				{
					foreach (KeyValuePair<string, IList<string>> key in Source.Keys)
					{
						if (Target.Keys.TryGetValue(key.Key, out IList<string> targetKey) && SameNames(key.Value, targetKey))
							keys[key.Key] = key.Value;
					}
				}
				keys[CustomKeyName] = KeyColumns;
				return keys;
			}
		}

		/// <summary>
		/// The name of the key the rows are matched by: the one chosen, else the source's key of the columns read as
		/// the key, else "Columns".
		/// </summary>
		public string UniqueKey
		{
			get
			{
				if (uniqueKey != null)
					return uniqueKey;
				if (Source == null)
					return CustomKeyName;
				foreach (KeyValuePair<string, IList<string>> key in Source.Keys)
				{
					if (SameNames(key.Value, Source.KeyColumns))
						return key.Key;
				}
				return CustomKeyName;
			}
		}

		/// <summary>
		/// Chooses the key by name; with applyColumns a key of the table also becomes the key columns ("Columns"
		/// keeps the columns chosen).
		/// </summary>
		public void SetUniqueKey(string name, bool applyColumns)
		{
			uniqueKey = name;
			if (name != CustomKeyName && (applyColumns || chosenKeyColumns != null) && UniqueKeys.TryGetValue(name, out IList<string> columns))
				chosenKeyColumns = columns.ToList();
		}

		/// <summary>
		/// Makes the given columns the key ("Columns").
		/// </summary>
		public void SetKeyColumns(IEnumerable<string> columns)
		{
			uniqueKey = CustomKeyName;
			chosenKeyColumns = columns.ToList();
		}

		/// <summary>
		/// The table's columns paired by name: both sides' columns, then the source's that the target lacks, then the
		/// target's that the source lacks.
		/// </summary>
		public IList<ColumnComparisonObject> MappedColumns
		{
			get
			{
				if (mappedColumns == null)
				{
					mappedColumns = new List<ColumnComparisonObject>();
					IList<string> source = Source?.Columns ?? new string[0];
					IList<string> target = Target?.Columns ?? new string[0];
					foreach (string column in source)
						mappedColumns.Add(new ColumnComparisonObject(column, target.FirstOrDefault(t => string.Equals(t, column, StringComparison.OrdinalIgnoreCase))));
					foreach (string column in target.Where(t => !source.Contains(t, StringComparer.OrdinalIgnoreCase)))
						mappedColumns.Add(new ColumnComparisonObject(null, column));
				}
				return mappedColumns;
			}
		}

		/// <summary>
		/// The column pairs that can be compared (all: whether included or not), else those included.
		/// </summary>
		public IList<ColumnComparisonObject> GetColumnsToCompare(bool all)
		{
			return MappedColumns.Where(c => c.WarningType == ColumnWarningType.NoWarning && (all || c.IncludeInComparison)).ToList();
		}

		public int IncludedColumnsCount
		{
			get { return GetColumnsToCompare(false).Count; }
		}

		/// <summary>
		/// Whether every column of both sides has its pair.
		/// </summary>
		public bool IsFullyMapped
		{
			get { return MappedColumns.All(c => c.WarningType == ColumnWarningType.NoWarning); }
		}

		/// <summary>
		/// Whether the pair can be compared: both sides there and a key to match their rows by.
		/// </summary>
		public bool CanIncludeInComparison
		{
			get { return (Validity & DataComparisonObjectValidity.InvalidMapping) == 0; }
		}

		public string SourceSqlFilter
		{
			get { return SourceFilter; }
			set { SourceFilter = value; }
		}

		public string TargetSqlFilter
		{
			get { return TargetFilter; }
			set { TargetFilter = value; }
		}

		public string ResultObjectName
		{
			get { return Name; }
		}

		/// <summary>
		/// A side's table cut to the compared columns (in the source's order, under the source's names) and keyed by
		/// the chosen key; the side as read when nothing was chosen.
		/// </summary>
		public TableRecords ApplyMapping(TableRecords records, bool isSource)
		{
			if (records == null || (chosenKeyColumns == null && mappedColumns == null))
				return records;
			List<ColumnComparisonObject> columns = GetColumnsToCompare(false).ToList();
			foreach (string key in KeyColumns)
			{
				if (!columns.Any(c => string.Equals(c.SourceName, key, StringComparison.OrdinalIgnoreCase)))
					columns.Add(MappedColumns.First(c => string.Equals(c.SourceName, key, StringComparison.OrdinalIgnoreCase)));
			}
			int[] indexes = columns.Select(c => IndexOf(records.Columns, isSource ? c.SourceName : c.TargetName)).ToArray();
			TableRecords result = new TableRecords(records.TableName, columns.Select(c => c.SourceName).ToList(), KeyColumns.ToList());
			foreach (KeyValuePair<string, IList<string>> key in records.Keys)
				result.Keys[key.Key] = key.Value;
			foreach (object[] row in records.Rows)
				result.Rows.Add(indexes.Select(i => row[i]).ToArray());
			return result;
		}

		/// <summary>
		/// The target's names of the columns paired by hand under other names (by the source's name).
		/// </summary>
		private Dictionary<string, string> targetNames;

		/// <summary>
		/// The compared columns (by the source's name) whose values the synchronization leaves as they are.
		/// </summary>
		private HashSet<string> unsynchronized;

		/// <summary>
		/// The columns the options leave out of the comparison, with why; the column mapping dialog keeps them.
		/// </summary>
		public IDictionary<string, string> ExcludedByOptionsColumns { get; set; }

		/// <summary>
		/// Whether the synchronization writes the column's values (named as the source names it).
		/// </summary>
		public bool IsSynchronized(string column)
		{
			return unsynchronized == null || !unsynchronized.Contains(column);
		}

		/// <summary>
		/// A copy of the pair's mapping (its key, column pairs, filters and marks) that the column mapping dialog edits;
		/// the pair itself changes only where the dialog's OK writes the copy back.
		/// </summary>
		public object Clone()
		{
			DataComparisonObject copy = new DataComparisonObject(Source, Target);
			copy.uniqueKey = uniqueKey;
			copy.chosenKeyColumns = chosenKeyColumns?.ToList();
			copy.mappedColumns = mappedColumns?.Select(c => new ColumnComparisonObject(c.SourceName, c.TargetName) { IncludeInComparison = c.IncludeInComparison, Synchronize = c.Synchronize }).ToList();
			copy.SourceFilter = SourceFilter;
			copy.TargetFilter = TargetFilter;
			copy.IncludeInComparison = IncludeInComparison;
			copy.CustomMapped = CustomMapped;
			copy.CustomColumnMapped = CustomColumnMapped;
			copy.ExcludedByOptionsColumns = ExcludedByOptionsColumns;
			return copy;
		}

		/// <summary>
		/// Takes over from the mapped pair it was compared as: its filters, the target's names of its columns and which
		/// of them are synchronized.
		/// </summary>
		public DataComparisonObject TakeMapping(DataComparisonObject mapped)
		{
			SourceFilter = mapped.SourceFilter;
			TargetFilter = mapped.TargetFilter;
			if (mapped.mappedColumns != null)
			{
				targetNames = mapped.mappedColumns.Where(c => c.SourceName != null && c.TargetName != null && !string.Equals(c.SourceName, c.TargetName, StringComparison.OrdinalIgnoreCase))
					.ToDictionary(c => c.SourceName, c => c.TargetName, StringComparer.OrdinalIgnoreCase);
				unsynchronized = new HashSet<string>(mapped.mappedColumns.Where(c => c.SourceName != null && c.TargetName != null && !c.Synchronize).Select(c => c.SourceName), StringComparer.OrdinalIgnoreCase);
			}
			return this;
		}

		/// <summary>
		/// One side's names of the given columns (named as the source names them): the target's differ where columns
		/// were paired by hand.
		/// </summary>
		public IList<string> GetSideNames(IList<string> columns, bool isSource)
		{
			if (isSource || targetNames == null)
				return columns;
			return columns.Select(c => targetNames.TryGetValue(c, out string name) ? name : c).ToList();
		}

		private static int IndexOf(IList<string> columns, string name)
		{
			for (int i = 0; i < columns.Count; i++)
			{
				if (string.Equals(columns[i], name, StringComparison.OrdinalIgnoreCase))
					return i;
			}
			throw new InvalidOperationException("The table has no column " + name + ".");
		}
	}
}
