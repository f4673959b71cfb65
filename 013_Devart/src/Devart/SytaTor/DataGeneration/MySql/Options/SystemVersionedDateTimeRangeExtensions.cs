/*
 * Extension helpers that point a system-versioned row-end column's date range at the table's
 * row-start column. The first helper sets the range mode and selects the row-start column. The
 * second sets the minimum day offset when that mode is already chosen.
 */
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DbObjects.MySql;
using System.Linq;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	internal static class SystemVersionedDateTimeRangeExtensions
	{
		/// <summary>
		/// Requires the owning table to contain a historical row-start column; First throws
		/// InvalidOperationException when none exists. The column selection is only made when the
		/// options also implement IOffsetFromColumnOptions.
		/// </summary>
		internal static void InitializeDateTimeRangeForSystemValue(this IDateTimeRangeOptions options, DgColumn column)
		{
			MySqlColumn mySqlColumn = column.DbObject as MySqlColumn;
			if (mySqlColumn != null && IsRowEndColumn(mySqlColumn))
			{
				options.DateTimeRange = DateTimeRangeType.OffsetFromColumn;
				MySqlTable table = mySqlColumn.OwnerObject as MySqlTable;
				if (table != null)
				{
					IOffsetFromColumnOptions offsetOptions = options as IOffsetFromColumnOptions;
					if (offsetOptions != null)
					{
						MySqlColumn rowStartColumn = table.Columns.Cast<MySqlColumn>().First(c => c.IsHistorical && c.IsRowStart);
						offsetOptions.SelectedColumn = rowStartColumn.Name;
						offsetOptions.UseOffsetDetails = true;
					}
				}
			}
		}

		internal static void SetupDateTimeRangeToSystemValue(this IDateTimeRangeOptions options, DgColumn column)
		{
			if (options.DateTimeRange == DateTimeRangeType.OffsetFromColumn)
			{
				MySqlColumn mySqlColumn = column.DbObject as MySqlColumn;
				if (mySqlColumn != null && IsRowEndColumn(mySqlColumn))
				{
					IOffsetFromColumnOptions offsetOptions = (IOffsetFromColumnOptions)options;
					// The minimum offset is the allowed minimum plus one when that is positive,
					// otherwise 1: allowed 0 gives 1, and allowed 3 gives 4.
					offsetOptions.OffsetFromColumnMinDays = offsetOptions.OffsetFromColumnMinAllowedDays > 0 ? 1 + offsetOptions.OffsetFromColumnMinAllowedDays : 1;
				}
			}
		}

		/// <summary>
		/// A column counts as row end only if it is both historical and marked as row end.
		/// </summary>
		private static bool IsRowEndColumn(MySqlColumn column)
		{
			return column.IsHistorical && column.IsRowEnd;
		}
	}
}
