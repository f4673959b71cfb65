using System.Collections.Generic;
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Statements that make the target's rows like the source's for the marked tables: DELETE for
	/// target-only rows, UPDATE of the changed columns for different rows, INSERT for source-only
	/// rows, each kind as the options' CheckOnlyInTarget, CheckDifferent, CheckOnlyInSource allow.
	/// With the sides' roles swapped (SourceToTargetDirection false) the source is made like the
	/// target: its rows that the target lacks are deleted, the target's it lacks inserted.
	/// </summary>
	public class DataSynchronization : DatabaseSynchronization<DataComparisonObject>, IDataSynchronization
	{
		public DataSynchronization(IDmlGenerator generator)
			: base(generator)
		{
		}

		protected override IOptionGroup CreateDefaultOptions()
		{
			return new DataComparisonOptions();
		}

		protected override IList<string> GetStatements()
		{
			bool deleteRows = GetOption("CheckOnlyInTarget", true);
			bool updateRows = GetOption("CheckDifferent", true);
			bool insertRows = GetOption("CheckOnlyInSource", true);
			List<string> statements = new List<string>();
			foreach (DataComparisonObject table in ComparisonObjects.Where(o => o.IncludeInScript))
			{
				int[] keyIndexes = table.KeyColumns.Select(k => IndexOf(table.Columns, k)).ToArray();
				// The side written names the columns paired by hand its own way.
				IList<string> columns = table.GetSideNames(table.Columns, !SourceToTargetDirection);
				IList<string> keyColumns = table.GetSideNames(table.KeyColumns, !SourceToTargetDirection);
				// The columns whose values the synchronization writes (the column mapping may leave some as they are).
				int[] written = Enumerable.Range(0, table.Columns.Count).Where(i => table.IsSynchronized(table.Columns[i])).ToArray();
				// The side written has its own table: one mapped by hand may be named otherwise.
				string tableName = (SourceToTargetDirection ? table.Target : table.Source).TableName;
				ComparisonState onlyWritten = SourceToTargetDirection ? ComparisonState.Target : ComparisonState.Source;
				ComparisonState onlyRead = SourceToTargetDirection ? ComparisonState.Source : ComparisonState.Target;
				// A table's deletes come first, then its updates, then its inserts: a row inserted may take the key a row deleted frees.
				foreach (DataRecordComparison record in table.Records.Where(r => r.IncludeInScript).OrderBy(r => r.State == onlyWritten ? 0 : r.State == ComparisonState.Different ? 1 : 2))
				{
					object[] read = SourceToTargetDirection ? record.SourceValues : record.TargetValues;
					object[] writtenValues = SourceToTargetDirection ? record.TargetValues : record.SourceValues;
					if (record.State == onlyWritten && deleteRows)
						statements.Add(Generator.GetDeleteStatement(tableName, keyColumns, keyIndexes.Select(i => writtenValues[i]).ToArray()));
					else if (record.State == ComparisonState.Different && updateRows)
					{
						List<int> changed = record.DifferentColumns.Where(i => written.Contains(i)).ToList();
						if (changed.Count > 0)
							statements.Add(Generator.GetUpdateStatement(tableName, columns, read, changed, keyColumns, keyIndexes.Select(i => writtenValues[i]).ToArray()));
					}
					else if (record.State == onlyRead && insertRows)
						statements.Add(Generator.GetInsertStatement(tableName, written.Select(i => columns[i]).ToList(), written.Select(i => read[i]).ToArray()));
				}
			}
			return statements;
		}

		private static int IndexOf(IList<string> columns, string name)
		{
			for (int i = 0; i < columns.Count; i++)
			{
				if (string.Equals(columns[i], name, System.StringComparison.OrdinalIgnoreCase))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// The wizard's pages take a synchronization's options as a comparison part and a synchronization part; the
		/// data options are one group that holds both, so it stands for both parts.
		/// </summary>
		protected override IOptionGroup PrepareOptions(IOptionGroup options)
		{
			return options is ComparisonOptionsContainer ? options : new ComparisonOptionsContainer(options, options);
		}

		/// <summary>
		/// How the script reaches its destination, as the document chose it before the run.
		/// </summary>
		public IDataSynchronizationStrategy SynchronizationStrategy
		{
			get { return synchronizationStrategy; }
			set
			{
				synchronizationStrategy = value;
				if (value?.ErrorProvider != null)
					ErrorProvider = value.ErrorProvider;
			}
		}

		private IDataSynchronizationStrategy synchronizationStrategy;
	}
}
