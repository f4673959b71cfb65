using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A table matched by name. When both sides have it with the same key, the rows are matched by
	/// their key values: equal, different, only in the source, only in the target. A table on one
	/// side only, or with no key to match by, is not compared row by row.
	/// </summary>
	public partial class DataComparisonObject : IComparisonObject
	{
		private readonly List<DataRecordComparison> records = new List<DataRecordComparison>();
		private bool includeInScript;

		public DataComparisonObject(TableRecords source, TableRecords target)
		{
			if (source == null && target == null)
				throw new ArgumentNullException(nameof(source));
			Source = source;
			Target = target;
			if (target == null)
				State = ComparisonState.Source;
			else if (source == null)
				State = ComparisonState.Target;
			else if (source.KeyColumns.Count == 0 || !SameNames(source.KeyColumns, target.KeyColumns))
			{
				State = ComparisonState.NotComparable;
				ErrorMessage = "The table has no primary or unique key that both sides share; its rows cannot be matched.";
			}
			else
			{
				CompareRecords();
				State = records.All(r => r.State == ComparisonState.Equal) ? ComparisonState.Equal : ComparisonState.Different;
			}
			includeInScript = CanIncludeInScript;
		}

		public TableRecords Source { get; }

		public TableRecords Target { get; }

		IDbObject IComparisonObject.Source
		{
			get { return Source; }
		}

		IDbObject IComparisonObject.Target
		{
			get { return Target; }
		}

		public string ObjectType
		{
			get { return "Table"; }
		}

		public string Name
		{
			get { return (Source ?? Target).TableName; }
		}

		public ComparisonState State { get; }

		public string ErrorMessage { get; set; }

		/// <summary>
		/// The columns both sides have, in the source's order; the ones compared and synchronized.
		/// </summary>
		public IList<string> Columns { get; private set; } = new string[0];

		public IList<string> KeyColumns
		{
			get { return chosenKeyColumns ?? Source?.KeyColumns ?? new string[0]; }
		}

		public IList<DataRecordComparison> Records
		{
			get { return records; }
		}

		/// <summary>
		/// Whether the table's rows can go into the synchronization: it has different rows and nothing (a mapping the
		/// direction cannot write) turned that off.
		/// </summary>
		public bool CanIncludeInScript
		{
			get { return State == ComparisonState.Different && !scriptingTurnedOff; }
			set
			{
				if (scriptingTurnedOff == !value)
					return;
				scriptingTurnedOff = !value;
				if (!value)
					includeInScript = false;
				CanIncludeInScriptChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool IncludeInScript
		{
			get { return includeInScript; }
			set { includeInScript = value && CanIncludeInScript; }
		}

		public string GetObjectFullName()
		{
			return Name;
		}

		/// <summary>
		/// The name of one side's table (obj: Source or Target), as the options given write it (with no options, in
		/// full); the other side's name where that side has no table.
		/// </summary>
		public string GetObjectFullName(object obj, Devart.Shell.IOptionGroup options)
		{
			string name = (obj as TableRecords ?? Source ?? Target).TableName;
			bool prefix = options == null || !options.IsOptionSupported("UseSchemaNamePrefix") || options.GetValue("UseSchemaNamePrefix") as bool? != false;
			int dot = name.LastIndexOf('.');
			return prefix || dot < 0 ? name : name.Substring(dot + 1);
		}

		public int GetRecordsCount(ComparisonState state)
		{
			return records.Count(r => (r.State & state) != 0);
		}

		public override string ToString()
		{
			return Name + ": " + CompareUtils.GetComparisonStateName(State);
		}

		private void CompareRecords()
		{
			Columns = Source.Columns.Where(c => Target.Columns.Contains(c, StringComparer.OrdinalIgnoreCase)).ToList();
			int[] sourceIndexes = Indexes(Source, Columns);
			int[] targetIndexes = Indexes(Target, Columns);
			int[] sourceKeys = Indexes(Source, Source.KeyColumns);
			int[] targetKeys = Indexes(Target, Source.KeyColumns);
			Dictionary<string, object[]> targetRows = new Dictionary<string, object[]>(StringComparer.Ordinal);
			foreach (object[] row in Target.Rows)
				targetRows[KeyOf(row, targetKeys)] = Project(row, targetIndexes);
			HashSet<string> matched = new HashSet<string>(StringComparer.Ordinal);
			foreach (object[] row in Source.Rows)
			{
				string key = KeyOf(row, sourceKeys);
				object[] sourceValues = Project(row, sourceIndexes);
				if (targetRows.TryGetValue(key, out object[] targetValues))
				{
					matched.Add(key);
					List<int> different = new List<int>();
					for (int i = 0; i < sourceValues.Length; i++)
					{
						if (!ValuesEqual(sourceValues[i], targetValues[i]))
							different.Add(i);
					}
					records.Add(new DataRecordComparison(different.Count == 0 ? ComparisonState.Equal : ComparisonState.Different, sourceValues, targetValues, different));
				}
				else
					records.Add(new DataRecordComparison(ComparisonState.Source, sourceValues, null, new int[0]));
			}
			foreach (KeyValuePair<string, object[]> row in targetRows)
			{
				if (!matched.Contains(row.Key))
					records.Add(new DataRecordComparison(ComparisonState.Target, null, row.Value, new int[0]));
			}
		}

		private static bool SameNames(IList<string> first, IList<string> second)
		{
			return first.Count == second.Count && first.Zip(second, (a, b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase)).All(x => x);
		}

		private static int[] Indexes(TableRecords table, IList<string> columns)
		{
			return columns.Select(c => table.Columns.IndexOf(table.Columns.First(t => string.Equals(t, c, StringComparison.OrdinalIgnoreCase)))).ToArray();
		}

		private static object[] Project(object[] row, int[] indexes)
		{
			return indexes.Select(i => row[i] is DBNull ? null : row[i]).ToArray();
		}

		private static string KeyOf(object[] row, int[] keyIndexes)
		{
			StringBuilder key = new StringBuilder();
			foreach (int index in keyIndexes)
			{
				object value = row[index];
				key.Append(value == null || value is DBNull ? "\0null" : Format(value)).Append('\u0001');
			}
			return key.ToString();
		}

		private static string Format(object value)
		{
			if (value is byte[] bytes)
				return BitConverter.ToString(bytes);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Nulls are equal to nulls only; binary values byte by byte; values of different CLR types
		/// (a server may hand one column back as Int32 on one side and Int64 on the other) by their
		/// invariant text.
		/// </summary>
		public static bool ValuesEqual(object first, object second)
		{
			if (first is DBNull)
				first = null;
			if (second is DBNull)
				second = null;
			if (first == null || second == null)
				return first == null && second == null;
			if (first is byte[] a && second is byte[] b)
				return a.SequenceEqual(b);
			if (first.GetType() == second.GetType())
				return first.Equals(second);
			return Format(first) == Format(second);
		}

		private DataComparisonResult comparisonResult;

		/// <summary>
		/// The rows counted by kind with their include marks; empty when the table was not compared row by row.
		/// </summary>
		public DataComparisonResult ComparisonResult
		{
			get { return comparisonResult ?? (comparisonResult = new DataComparisonResult(this)); }
		}

		/// <summary>
		/// Whether the table was compared row by row (both sides have it with one key).
		/// </summary>
		public bool HasRecords
		{
			get { return State == ComparisonState.Equal || State == ComparisonState.Different; }
		}

		public SyncDirection Direction { get; set; }

		/// <summary>
		/// Why some of the table is left out though its rows were compared: the columns one side has and the other lacks.
		/// </summary>
		public string ValidityDescription
		{
			get
			{
				if (!HasRecords)
					return null;
				List<string> unmatched = Source.Columns.Concat(Target.Columns).Where(c => !Columns.Contains(c, StringComparer.OrdinalIgnoreCase)).ToList();
				return unmatched.Count == 0 ? null : "Columns that only one side has are not compared: " + string.Join(", ", unmatched) + ".";
			}
		}

		/// <summary>
		/// Whether the table is on one side only: it has no pair to compare with.
		/// </summary>
		public bool Unmapped
		{
			get { return State == ComparisonState.Source || State == ComparisonState.Target; }
		}

		/// <summary>
		/// Whether the table takes part in the comparison; the wizard's mapping turns tables off.
		/// </summary>
		public bool IncludeInComparison { get; set; } = true;

		/// <summary>
		/// Whether the user chose the table's pair (or its columns' pairs): a new mapping keeps them.
		/// </summary>
		public bool CustomMapped { get; set; }

		public bool CustomColumnMapped { get; set; }

		/// <summary>
		/// What keeps the table from being compared in full.
		/// </summary>
		public DataComparisonObjectValidity Validity
		{
			get
			{
				DataComparisonObjectValidity validity = DataComparisonObjectValidity.Valid;
				if (Unmapped)
					validity |= DataComparisonObjectValidity.TableAbsent;
				if (State == ComparisonState.NotComparable && chosenKeyColumns == null)
					validity |= Source.KeyColumns.Count == 0 ? DataComparisonObjectValidity.NoKey : DataComparisonObjectValidity.KeyMismatch;
				if (chosenKeyColumns != null && chosenKeyColumns.Count == 0)
					validity |= DataComparisonObjectValidity.NoKey;
				if (ValidityDescription != null)
					validity |= DataComparisonObjectValidity.UnmatchedColumns;
				return validity;
			}
		}

		/// <summary>
		/// The condition a side's rows are read through (the text of a WHERE clause, set by the mapping page's
		/// Filter...); empty: the whole table.
		/// </summary>
		public string SourceFilter { get; set; }

		public string TargetFilter { get; set; }

		public bool IsSourceFiltered
		{
			get { return !string.IsNullOrEmpty(SourceFilter); }
		}

		public bool IsTargetFiltered
		{
			get { return !string.IsNullOrEmpty(TargetFilter); }
		}

		private bool scriptingTurnedOff;

		/// <summary>
		/// CanIncludeInScript changed.
		/// </summary>
		public event EventHandler CanIncludeInScriptChanged;

		/// <summary>
		/// The columns compared (both sides have them), in the source's order.
		/// </summary>
		public IList<string> CompareColumns
		{
			get { return Columns; }
		}

		/// <summary>
		/// Whether some rows differ: different, only in the source or only in the target.
		/// </summary>
		public bool IsModified
		{
			get { return ComparisonResult.HasRecordsToSynchronize; }
		}

		public long IncludedDifferentRecordCount
		{
			get { return ComparisonResult.IncludedDifferentRecordCount; }
		}

		public long IncludedSourceRecordCount
		{
			get { return ComparisonResult.IncludedSourceRecordCount; }
		}

		public long IncludedTargetRecordCount
		{
			get { return ComparisonResult.IncludedTargetRecordCount; }
		}
	}
}
