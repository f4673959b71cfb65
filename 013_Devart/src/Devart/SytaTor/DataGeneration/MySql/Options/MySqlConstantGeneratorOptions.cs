/*
 * Chooses the default constant offered for a column by checking its MySQL type name in a fixed
 * order. Numeric, date and time types get a typed zero or the current time. Binary and text types
 * get a single byte or character. Spatial, JSON, INET6 and UUID types get fixed literal strings.
 * ENUM and SET get their first declared member. All other types fall back to the base class
 * default.
 */
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.ComponentModel;
using Devart.SytaTor.DataGeneration.Options;
using System;
using Devart.SytaTor.MySql;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlConstantGeneratorOptions : ConstantGeneratorOptions
	{
		public MySqlConstantGeneratorOptions()
		{
		}
		public MySqlConstantGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
		}
		/// <summary>
		/// The first matching test wins, so the order of the checks below decides the result for
		/// any type name that several tests could match.
		/// </summary>
		protected override object GetDefaultUserDefinedConstant()
		{
			// No column type yet, so an empty string is used as the constant.
			if (this.ColumnType == null)
				return string.Empty;
			// The resolved helper is cast to the MySQL helper, which the ENUM/SET branch needs for
			// GetEnumValues; any other helper type makes the cast throw InvalidCastException.
			var typeHelper = (MySqlDgColumnTypeHelper)this.Container.Resolve<IDgColumnTypeHelper>();
			// BOOL and YEAR are tested by name before IsInteger, so they get false and 2000
			// whatever IsInteger says about them.
			if (String.Equals(ColumnType.Name, "BOOL", StringComparison.OrdinalIgnoreCase))
				return false;
			if (String.Equals(ColumnType.Name, "YEAR", StringComparison.OrdinalIgnoreCase))
				return 2000;
			if (typeHelper.IsInteger(ColumnType))
				return 0;
			if (typeHelper.IsFloat(ColumnType) || typeHelper.IsNumeric(ColumnType))
				return 0.0;
			// The offset check comes before the TIME and DateTime checks, and TIME comes before
			// IsDateTime, so a TIME column gets a TimeSpan (the current time of day) rather than a
			// full DateTime.
			if (typeHelper.IsDateTimeOffset(ColumnType))
				return DateTimeOffset.Now;
			if (String.Equals(ColumnType.Name, "TIME", StringComparison.OrdinalIgnoreCase))
				return DateTime.Now.TimeOfDay;
			if (typeHelper.IsDateTime(ColumnType))
				return DateTime.Now;
			// Binary and blob types get the byte value of the character '0' (48).
			if (String.Equals(ColumnType.Name, "BINARY", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "VARBINARY", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "TINYBLOB", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "MEDIUMBLOB", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "LONGBLOB", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "BLOB", StringComparison.OrdinalIgnoreCase))
				return Convert.ToByte('0');
			// Character and text types get the single character 'a'.
			if (String.Equals(ColumnType.Name, "CHAR", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "NCHAR", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "VARCHAR", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "NVARCHAR", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "LONGTEXT", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "TINYTEXT", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "MEDIUMTEXT", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "TEXT", StringComparison.OrdinalIgnoreCase))
				return 'a';
			// Spatial types get well-known-text literals; plain GEOMETRY reuses the point literal.
			if (String.Equals(ColumnType.Name, "GEOMETRYCOLLECTION", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "GEOMCOLLECTION", StringComparison.OrdinalIgnoreCase))
				return "GEOMETRYCOLLECTION(POINT(1 1))";
			if (String.Equals(ColumnType.Name, "LINESTRING", StringComparison.OrdinalIgnoreCase))
				return "LINESTRING(0 0,1 1)";
			if (String.Equals(ColumnType.Name, "MULTILINESTRING", StringComparison.OrdinalIgnoreCase))
				return "MULTILINESTRING((1 1,2 2),(3 3,4 4,5 5))";
			if (String.Equals(ColumnType.Name, "MULTIPOINT", StringComparison.OrdinalIgnoreCase))
				return "MULTIPOINT(1 1, 2 2)";
			if (String.Equals(ColumnType.Name, "MULTIPOLYGON", StringComparison.OrdinalIgnoreCase))
				return "MULTIPOLYGON(((0 0,0 1,1 1,0 0)), ((1.1 1, 2 1, 2 0, 1.1 1)))";
			if (String.Equals(ColumnType.Name, "POINT", StringComparison.OrdinalIgnoreCase))
				return "POINT(1 1)";
			if (String.Equals(ColumnType.Name, "POLYGON", StringComparison.OrdinalIgnoreCase))
				return "POLYGON((0 0,0 1,1 1,0 0))";
			if (String.Equals(ColumnType.Name, "GEOMETRY", StringComparison.OrdinalIgnoreCase))
				return "POINT(1 1)";
			if (String.Equals(ColumnType.Name, "JSON", StringComparison.OrdinalIgnoreCase))
				return "{\"value\": 1}";
			// ENUM and SET return their first declared member; an empty member list falls back to
			// the base default.
			if (String.Equals(ColumnType.Name, "ENUM", StringComparison.OrdinalIgnoreCase) || String.Equals(ColumnType.Name, "SET", StringComparison.OrdinalIgnoreCase))
			{
				var enumValues = typeHelper.GetEnumValues(this.ColumnType);
				return enumValues.Length > 0 ? enumValues[0] : base.GetDefaultUserDefinedConstant();
			}
			if (String.Equals(ColumnType.Name, "INET6", StringComparison.OrdinalIgnoreCase))
				return "2001:db8::ff00:42:8329";
			if (String.Equals(ColumnType.Name, "UUID", StringComparison.OrdinalIgnoreCase))
				return "123e4567-e89b-12d3-a456-426655440000";
			return base.GetDefaultUserDefinedConstant();
		}
	}
}
