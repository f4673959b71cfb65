using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A compared table's rows counted by kind, the rows of each kind with their include marks, and for each compared
	/// column the number of different rows whose value in it differs.
	/// </summary>
	public class DataComparisonResult
	{
		private readonly DataComparisonObject comparisonObject;
		private readonly Dictionary<ComparisonState, SyncRecordsStorage> selections = new Dictionary<ComparisonState, SyncRecordsStorage>();

		public DataComparisonResult(DataComparisonObject comparisonObject)
		{
			this.comparisonObject = comparisonObject;
			ColumnsChanges = new int[comparisonObject.Columns.Count];
			foreach (DataRecordComparison record in comparisonObject.Records.Where(r => r.State == ComparisonState.Different))
			{
				foreach (int column in record.DifferentColumns)
					ColumnsChanges[column]++;
			}
			ColumnsDifferenceFlags = ColumnsChanges.Select(c => c > 0).ToList();
		}

		/// <summary>
		/// Where the compared rows are kept: this engine holds them in memory beside the temporary folder it
		/// works in; empty when the table was not compared row by row.
		/// </summary>
		public string CacheDirectory
		{
			get { return comparisonObject.HasRecords ? Path.GetTempPath() : string.Empty; }
		}

		/// <summary>
		/// Per compared column (in DataComparisonObject.Columns' order), the different rows whose value in it differs.
		/// </summary>
		public int[] ColumnsChanges { get; }

		/// <summary>
		/// Per compared column, whether some row's value in it differs.
		/// </summary>
		public IList<bool> ColumnsDifferenceFlags { get; }

		public long EqualRecordCount
		{
			get { return Count(ComparisonState.Equal); }
		}

		public long DifferentRecordCount
		{
			get { return Count(ComparisonState.Different); }
		}

		public long SourceRecordCount
		{
			get { return Count(ComparisonState.Source); }
		}

		public long TargetRecordCount
		{
			get { return Count(ComparisonState.Target); }
		}

		/// <summary>
		/// Rows changed on both sides since a common version; a comparison of two databases has none.
		/// </summary>
		public long ConflictedSourceRecordCount
		{
			get { return 0; }
		}

		public long ConflictedTargetRecordCount
		{
			get { return 0; }
		}

		public long IncludedDifferentRecordCount
		{
			get { return GetRecordsSelection(ComparisonState.Different).IncludedCount; }
		}

		public long IncludedSourceRecordCount
		{
			get { return GetRecordsSelection(ComparisonState.Source).IncludedCount; }
		}

		public long IncludedTargetRecordCount
		{
			get { return GetRecordsSelection(ComparisonState.Target).IncludedCount; }
		}

		public bool HasRecordsToSynchronize
		{
			get { return DifferentRecordCount + SourceRecordCount + TargetRecordCount > 0; }
		}

		public long GetTotalRecords()
		{
			return comparisonObject.Records.Count;
		}

		/// <summary>
		/// The rows of that kind (Equal, Different, Source or Target) and their include marks.
		/// </summary>
		public SyncRecordsStorage GetRecordsSelection(ComparisonState state)
		{
			if (!selections.TryGetValue(state, out SyncRecordsStorage selection))
			{
				selection = new SyncRecordsStorage(comparisonObject.Records.Where(r => r.State == state).ToList());
				selections[state] = selection;
			}
			return selection;
		}

		private long Count(ComparisonState state)
		{
			return comparisonObject.Records.Count(r => r.State == state);
		}
	}
}
