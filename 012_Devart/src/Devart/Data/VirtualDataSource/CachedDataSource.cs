using System.ComponentModel;
using System.Data;
using System.Linq;
using Devart.SytaTor.Compare;

namespace Devart.Data.VirtualDataSource
{
	/// <summary>
	/// Rows read once into a table, with the include/exclude marks kept beside them.
	/// </summary>
	public class CachedDataSource : ITypedList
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
			return new PropertyDescriptorCollection(table.Columns.Cast<DataColumn>()
				.Select(column => new CachedPropertyDescriptor(column, dataTypeNames != null && column.Ordinal < dataTypeNames.Length ? dataTypeNames[column.Ordinal] : column.DataType.Name))
				.ToArray<PropertyDescriptor>());
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return table.TableName;
		}
	}
}
