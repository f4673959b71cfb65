using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Devart.Data.VirtualDataSource;
using Devart.Shell;

namespace Devart.SytaTor.Compare.UI.DataComparison
{
	/// <summary>
	/// The rows of one kind of a compared table as a result grid shows them, read a page at a time through the data
	/// serializer. Columns: the include mark, the row's state, the key columns (these are the fixed ones), a source and a
	/// target column for each compared column, then its per-column difference flags (read by the grid, not shown). It is
	/// also the grid's include marks (by row index).
	/// </summary>
	public abstract class ComparisonRecordsDataSource : VirtualDataSource, ISyncRecordsStorage
	{
		public const string IncludeFieldName = "{5A187EF9-D2FB-4B56-863A-C23A24D086AA}";
		public const string DifferencesFieldName = "{5A187EF9-D2FB-4B56-863A-C23A24D086BB}";
		public const string StateFieldName = "{44BA8083-BA0C-42AA-98AD-7EB9EB0D97F8}";

		/// <summary>
		/// The rows read from the serializer at once.
		/// </summary>
		public const int PageSize = 500;

		private readonly IDataSerializer serializer;
		private readonly ComparisonState state;
		private readonly int count;
		private long pageOffset = -1;
		private IList<DataRecordComparison> page;

		protected ComparisonRecordsDataSource(IIocContainer container, DataComparisonObject comparisonObject, ComparisonState state)
			: this(container.Resolve<IDataSerializer>(), comparisonObject, state)
		{
		}

		protected ComparisonRecordsDataSource(IDataSerializer serializer, DataComparisonObject comparisonObject, ComparisonState state)
		{
			this.serializer = serializer;
			this.state = state;
			ComparisonObject = comparisonObject;
			count = comparisonObject.HasRecords ? (int)serializer.GetRecordCount(comparisonObject, state) : 0;
		}

		public DataComparisonObject ComparisonObject { get; }

		public ComparisonState State
		{
			get { return state; }
		}

		public override int Count
		{
			get { return count; }
		}

		public override int FixedColumnsCount
		{
			get { return 2 + ComparisonObject.KeyColumns.Count; }
		}

		/// <summary>
		/// The index-th row of the kind: read with the rest of its page when its page is not the one read last.
		/// </summary>
		public DataRecordComparison GetRecord(int index)
		{
			if (index < 0 || index >= count)
				throw new ArgumentOutOfRangeException(nameof(index));
			long offset = index / PageSize * (long)PageSize;
			if (offset != pageOffset)
			{
				page = serializer.ReadRecords(ComparisonObject, state, offset, PageSize);
				pageOffset = offset;
			}
			return page[(int)(index - offset)];
		}

		public override IList<object> GetRow(int index)
		{
			DataRecordComparison record = GetRecord(index);
			IList<string> columns = ComparisonObject.Columns;
			List<object> row = new List<object>(FixedColumnsCount + columns.Count * 2 + 1)
			{
				record.IncludeInScript,
				record.State
			};
			foreach (string key in ComparisonObject.KeyColumns)
			{
				int column = IndexOf(key);
				row.Add(Value(record.SourceValues ?? record.TargetValues, column));
			}
			for (int i = 0; i < columns.Count; i++)
			{
				row.Add(Value(record.SourceValues, i));
				row.Add(Value(record.TargetValues, i));
			}
			row.Add(columns.Select((c, i) => record.DifferentColumns.Contains(i)).ToArray());
			return row;
		}

		public override PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			List<PropertyDescriptor> properties = new List<PropertyDescriptor>
			{
				new VirtualDataSourcePropertyDescriptor(IncludeFieldName, IncludeFieldName, typeof(bool), "bool"),
				new VirtualDataSourcePropertyDescriptor(StateFieldName, StateFieldName, typeof(ComparisonState), "state")
			};
			foreach (string key in ComparisonObject.KeyColumns)
				properties.Add(new VirtualDataSourcePropertyDescriptor(key, key, typeof(object), TypeName(IndexOf(key))));
			IList<string> columns = ComparisonObject.Columns;
			// A target's column paired by hand shows under its own name.
			IList<string> targetColumns = ComparisonObject.GetSideNames(columns, false);
			for (int i = 0; i < columns.Count; i++)
			{
				// The key columns' fields take the plain names, so a compared column's two fields are named by side.
				properties.Add(new VirtualDataSourcePropertyDescriptor("Source:" + columns[i], columns[i], typeof(object), TypeName(i)));
				properties.Add(new VirtualDataSourcePropertyDescriptor("Target:" + columns[i], targetColumns[i], typeof(object), TypeName(i)));
			}
			properties.Add(new VirtualDataSourcePropertyDescriptor(DifferencesFieldName, DifferencesFieldName, typeof(object), "flags"));
			return new PropertyDescriptorCollection(properties.ToArray());
		}

		public override string GetListName(PropertyDescriptor[] listAccessors)
		{
			return ComparisonObject.Name;
		}

		#region ISyncRecordsStorage

		public long TotalCount
		{
			get { return count; }
		}

		public long IncludedCount
		{
			get { return Records().Count(r => r.IncludeInScript); }
		}

		public long ExcludedCount
		{
			get { return TotalCount - IncludedCount; }
		}

		public bool AllIncluded
		{
			get { return Records().All(r => r.IncludeInScript); }
			set
			{
				if (value)
					SetAll(true);
			}
		}

		public bool AllExcluded
		{
			get { return Records().All(r => !r.IncludeInScript); }
			set
			{
				if (value)
					SetAll(false);
			}
		}

		public bool IsRecordExcluded(int index)
		{
			return !GetRecord(index).IncludeInScript;
		}

		public void IncludeRecord(int index)
		{
			GetRecord(index).IncludeInScript = true;
		}

		public void ExcludeRecord(int index)
		{
			GetRecord(index).IncludeInScript = false;
		}

		#endregion

		private IEnumerable<DataRecordComparison> Records()
		{
			for (int i = 0; i < count; i++)
				yield return GetRecord(i);
		}

		private void SetAll(bool include)
		{
			foreach (DataRecordComparison record in Records())
				record.IncludeInScript = include;
		}

		private int IndexOf(string column)
		{
			IList<string> columns = ComparisonObject.Columns;
			for (int i = 0; i < columns.Count; i++)
			{
				if (string.Equals(columns[i], column, StringComparison.OrdinalIgnoreCase))
					return i;
			}
			return -1;
		}

		private string TypeName(int column)
		{
			for (int i = 0; column >= 0 && i < count; i++)
			{
				DataRecordComparison record = GetRecord(i);
				object value = (record.SourceValues ?? record.TargetValues)[column];
				if (value != null)
					return value.GetType().Name.ToLower(CultureInfo.InvariantCulture);
			}
			return string.Empty;
		}

		private static object Value(object[] values, int column)
		{
			return values == null || column < 0 || values[column] == null ? DBNull.Value : values[column];
		}
	}
}
