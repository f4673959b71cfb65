using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Devart.Data.VirtualDataSource
{
	/// <summary>
	/// A grid's data source whose rows are read on demand: its row count, a row by index, its columns (the first
	/// FixedColumnsCount of them stay in place when the others scroll). A grid that binds lists gets the rows as a view
	/// of a table read row by row.
	/// </summary>
	public abstract class VirtualDataSource : ITypedList, IListSource
	{
		public abstract int Count { get; }

		public abstract IList<object> GetRow(int index);

		/// <summary>
		/// The leading columns that stay in place (marks, state, key).
		/// </summary>
		public virtual int FixedColumnsCount
		{
			get { return 0; }
		}

		public abstract PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors);

		public virtual string GetListName(PropertyDescriptor[] listAccessors)
		{
			return GetType().Name;
		}

		bool IListSource.ContainsListCollection
		{
			get { return false; }
		}

		IList IListSource.GetList()
		{
			DataTable table = new DataTable(GetListName(null));
			foreach (PropertyDescriptor property in GetItemProperties(null))
				table.Columns.Add(property.Name, property.PropertyType);
			table.BeginLoadData();
			for (int i = 0; i < Count; i++)
			{
				IList<object> row = GetRow(i);
				object[] values = new object[row.Count];
				row.CopyTo(values, 0);
				table.Rows.Add(values);
			}
			table.EndLoadData();
			return table.DefaultView;
		}
	}
}
