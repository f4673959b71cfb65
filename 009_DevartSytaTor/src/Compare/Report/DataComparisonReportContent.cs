using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// What the data reports (HTML, Excel, CSV) tell of a data comparison, as their options say: the tables listed, the
	/// rows that differ (read through the comparison's serializer where there is one), the columns shown (all, or the
	/// key and the columns that differ), the number of differences of each column, and the values as text (as the
	/// server type's generator writes them, where there is one).
	/// </summary>
	public class DataComparisonReportContent
	{
		private const ComparisonState Differences = ComparisonState.Different | ComparisonState.Source | ComparisonState.Target;

		private readonly ComparisonReportOptionGroup options;
		private readonly IStorageComparison comparison;
		private readonly IDataSerializer serializer;
		private readonly IDmlGenerator generator;

		public DataComparisonReportContent(ComparisonReportOptionGroup options, IStorageComparison comparison, IDataSerializer serializer, IDmlGenerator generator)
		{
			this.options = options;
			this.comparison = comparison;
			this.serializer = serializer;
			this.generator = generator;
		}

		/// <summary>
		/// The compared tables the options list, in the comparison's order.
		/// </summary>
		public IList<DataComparisonObject> GetTables()
		{
			if (comparison.Result == null)
				throw new InvalidOperationException("The comparison has not run.");
			return comparison.Result.ComparisonObjects.OfType<DataComparisonObject>().Where(options.Includes).ToList();
		}

		/// <summary>
		/// The rows of the table that differ (different, only in the source, only in the target).
		/// </summary>
		public IList<DataRecordComparison> GetDifferentRecords(DataComparisonObject table)
		{
			if (serializer != null)
				return serializer.ReadRecords(table, Differences, 0, int.MaxValue);
			return table.Records.Where(r => (r.State & Differences) != 0).ToList();
		}

		/// <summary>
		/// The indexes of the columns the report shows of the table's rows: all of them, or with HideUnmodifiedColumns
		/// the key columns and those that differ in some row.
		/// </summary>
		public IList<int> GetColumns(DataComparisonObject table)
		{
			IEnumerable<int> all = Enumerable.Range(0, table.Columns.Count);
			if (!options.HideUnmodifiedColumns)
				return all.ToList();
			HashSet<int> different = new HashSet<int>(GetDifferentRecords(table).SelectMany(r => r.DifferentColumns));
			return all.Where(i => different.Contains(i) || table.KeyColumns.Contains(table.Columns[i], StringComparer.OrdinalIgnoreCase)).ToList();
		}

		/// <summary>
		/// For each of the table's columns, the number of rows whose value differs in it.
		/// </summary>
		public int[] GetDifferencesPerColumn(DataComparisonObject table)
		{
			int[] counts = new int[table.Columns.Count];
			foreach (DataRecordComparison record in GetDifferentRecords(table).Where(r => r.State == ComparisonState.Different))
			{
				foreach (int column in record.DifferentColumns)
					counts[column]++;
			}
			return counts;
		}

		/// <summary>
		/// The options of the comparison, name and value, where the report holds them.
		/// </summary>
		public IList<KeyValuePair<string, string>> GetSettings()
		{
			if (!options.IncludeComparisonSettings || comparison.Options == null)
				return new KeyValuePair<string, string>[0];
			return comparison.Options.OptionNames.OrderBy(n => n, StringComparer.Ordinal)
				.Select(n => new KeyValuePair<string, string>(n, Convert.ToString(comparison.Options.GetValue(n), CultureInfo.InvariantCulture)))
				.ToList();
		}

		/// <summary>
		/// The listed tables the comparison could not compare row by row, with why, where the report holds warnings.
		/// </summary>
		public IList<KeyValuePair<string, string>> GetWarnings()
		{
			if (!options.IncludeWarnings)
				return new KeyValuePair<string, string>[0];
			return GetTables().Where(t => t.State == ComparisonState.NotComparable).Select(t => new KeyValuePair<string, string>(t.Name, t.ErrorMessage)).ToList();
		}

		/// <summary>
		/// The text of a value: NULL, a string as it is, anything else as the server type writes it (without the
		/// quotes of a literal).
		/// </summary>
		public string FormatValue(object value)
		{
			if (value == null || value is DBNull)
				return "NULL";
			if (value is string text)
				return text;
			if (generator != null)
			{
				string literal = generator.FormatLiteral(value);
				return literal.Length >= 2 && literal[0] == '\'' && literal[literal.Length - 1] == '\'' ? literal.Substring(1, literal.Length - 2) : literal;
			}
			if (value is byte[] bytes)
				return "0x" + BitConverter.ToString(bytes).Replace("-", string.Empty);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// What a line of a row's values is: a different row's source or target line, or a row of one side only.
		/// </summary>
		public static string GetLineName(DataRecordComparison record, bool source)
		{
			if (record.State == ComparisonState.Different)
				return source ? "Source" : "Target";
			return CompareUtils.GetComparisonStateName(record.State);
		}
	}
}
