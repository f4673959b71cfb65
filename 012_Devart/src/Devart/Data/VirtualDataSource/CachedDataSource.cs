/*
 * Holds rows in a DataTable and exposes them to data binding: IListSource hands out the table's
 * DefaultView, and ITypedList describes each column with a CachedPropertyDescriptor carrying a
 * data type name. One constructor wraps a table built elsewhere. The other reads every record of
 * one comparison state through the serializer, fills a table whose columns all hold objects from
 * the chosen side's values, and keeps the records as the selection storage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Devart.SytaTor.Compare;

namespace Devart.Data.VirtualDataSource
{
	/// <summary>
	/// Rows read once into a table, with the include/exclude marks kept beside them. A compared table's rows of one
	/// kind are read through the data serializer: one column for each compared column, of the side the kind is of.
	/// </summary>
	public class CachedDataSource : ITypedList, IListSource
	{
		private readonly DataTable table;
		private readonly string[] dataTypeNames;

		public CachedDataSource(DataTable table, string[] dataTypeNames, ISyncRecordsStorage recordsSelection)
		{
			this.table = table;
			this.dataTypeNames = dataTypeNames;
			RecordsSelection = recordsSelection;
		}

		public ISyncRecordsStorage RecordsSelection { get; }

		public DataTable Table => table;

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			// Each column's type name is taken by ordinal from dataTypeNames. When the array is
			// null or shorter than the column count, the .NET type name is used instead, so tables
			// built by the serializer constructor report Object for every column.
			return new PropertyDescriptorCollection(table.Columns.Cast<DataColumn>()
				.Select(column => new CachedPropertyDescriptor(column, dataTypeNames != null && column.Ordinal < dataTypeNames.Length ? dataTypeNames[column.Ordinal] : column.DataType.Name))
				.ToArray<PropertyDescriptor>());
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return table.TableName;
		}

		public CachedDataSource(IDataSerializer serializer, DataComparisonObject comparisonObject, ComparisonState state)
		{
			// With no records the serializer is not called at all; otherwise every record, from
			// index 0 for the full count, comes in one read.
			IList<DataRecordComparison> records = comparisonObject.HasRecords
				? serializer.ReadRecords(comparisonObject, state, 0, (int)serializer.GetRecordCount(comparisonObject, state))
				: new DataRecordComparison[0];
			table = new DataTable(comparisonObject.Name);
			foreach (string column in comparisonObject.Columns)
				table.Columns.Add(column, typeof(object));
			foreach (DataRecordComparison record in records)
			{
				// For the Target state the target values are used, and the source values only when
				// those are null; for every other state it is the reverse. A record with neither
				// gives an empty array, so the added row takes each column's default.
				object[] values = (state == ComparisonState.Target ? record.TargetValues ?? record.SourceValues : record.SourceValues ?? record.TargetValues) ?? new object[0];
				// Null values become DBNull.Value, the DataTable's marker for a missing value.
				table.Rows.Add(values.Select(v => v ?? DBNull.Value).ToArray());
			}
			RecordsSelection = new SyncRecordsStorage(records);
		}

		bool IListSource.ContainsListCollection
		{
			get { return false; }
		}

		IList IListSource.GetList()
		{
			return table.DefaultView;
		}
	}
}
