/*
 * Describes one DataTable column to binding code: values are read by column name from a
 * DataRowView, writing is refused, and the server's type name supplied by the data source travels
 * along unchanged.
 */
using System;
using System.ComponentModel;
using System.Data;

namespace Devart.Data.VirtualDataSource
{
	/// <summary>
	/// A cached data source's column: its name, .NET type and the server's name for its data type.
	/// </summary>
	public class CachedPropertyDescriptor : PropertyDescriptor
	{
		private readonly DataColumn column;

		public CachedPropertyDescriptor(DataColumn column, string originalColumnDataTypeName)
			: base(column.ColumnName, null)
		{
			this.column = column;
			OriginalColumnDataTypeName = originalColumnDataTypeName;
		}

		public string OriginalColumnDataTypeName { get; }

		public override Type ComponentType => typeof(DataRowView);

		public override bool IsReadOnly => true;

		public override Type PropertyType => column.DataType;

		public override bool CanResetValue(object component) => false;

		/// <summary>
		/// The component must be a DataRowView of a table that has this column name; any other
		/// object fails the cast.
		/// </summary>
		public override object GetValue(object component) => ((DataRowView)component)[column.ColumnName];

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			throw new NotSupportedException();
		}

		public override bool ShouldSerializeValue(object component) => false;
	}
}
