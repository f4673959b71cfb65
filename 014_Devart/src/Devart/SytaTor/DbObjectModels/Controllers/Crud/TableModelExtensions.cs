using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// The columns of a table as the CRUD builders take them, each list in the order the options ask.
	/// </summary>
	public static class TableModelExtensions
	{
		/// <summary>
		/// The name of the database the table belongs to.
		/// </summary>
		public static string Database(this ITableModel table)
		{
			IDbObjectReference parent = table.Parent;
			while (parent != null && parent.ObjectType != DbObjectType.Database)
				parent = parent.Parent;
			return parent?.Name;
		}

		public static IEnumerable<IColumnModel> GetColumns(this ITableModel table, ColumnsOrder order)
		{
			return order == ColumnsOrder.Alphabetical
				? table.Columns.OrderBy(c => c.Name, StringComparer.OrdinalIgnoreCase).ToList()
				: table.Columns.ToList();
		}

		public static IEnumerable<IColumnModel> GetPrimaryKeyColumns(this ITableModel table, ColumnsOrder order)
		{
			return table.GetColumns(order).Where(c => c.IsPrimary).ToList();
		}

		public static IEnumerable<IColumnModel> GetColumnsExceptPrimaryKeys(this ITableModel table, ColumnsOrder order)
		{
			return table.GetColumns(order).Where(c => !c.IsPrimary).ToList();
		}

		public static IEnumerable<IColumnModel> GetAutoIncrementColumns(this ITableModel table, ColumnsOrder order)
		{
			return table.GetColumns(order).Where(c => c.IsAutoIncrement).ToList();
		}

		public static IEnumerable<IColumnModel> GetColumnsExceptAutoIncrement(this ITableModel table, ColumnsOrder order)
		{
			return table.GetColumns(order).Where(c => !c.IsAutoIncrement).ToList();
		}

		public static bool HasPrimaryKey(this ITableModel table)
		{
			return table.Columns.Any(c => c.IsPrimary);
		}

		public static bool HasOnlyPrimaryKeyColumns(this ITableModel table)
		{
			return table.Columns.All(c => c.IsPrimary);
		}

		public static bool HasAutoIncrementColumns(this ITableModel table)
		{
			return table.Columns.Any(c => c.IsAutoIncrement);
		}

		/// <summary>
		/// True when the table has columns and each is auto-increment.
		/// </summary>
		public static bool HasOnlyAutoIncrementColumns(this ITableModel table)
		{
			return table.Columns.Any() && table.Columns.All(c => c.IsAutoIncrement);
		}
	}
}
