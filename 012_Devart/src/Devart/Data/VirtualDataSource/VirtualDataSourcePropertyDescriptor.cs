using System;
using System.ComponentModel;
using System.Data;

namespace Devart.Data.VirtualDataSource
{
	/// <summary>
	/// A virtual data source's column: the field the grid binds (unique in the source), the column's name as its table
	/// has it (both sides of a compared column have the same one), its .NET type and the server's name for its type.
	/// </summary>
	public class VirtualDataSourcePropertyDescriptor : PropertyDescriptor
	{
		private readonly Type type;

		public VirtualDataSourcePropertyDescriptor(string fieldName, string name, Type type, string originalColumnDataTypeName)
			: base(fieldName, null)
		{
			Name = name;
			this.type = type;
			OriginalColumnDataTypeName = originalColumnDataTypeName;
		}

		/// <summary>
		/// The column's name as its table has it; the base Name is the field the grid binds.
		/// </summary>
		public new string Name { get; }

		public string FieldName
		{
			get { return base.Name; }
		}

		public string OriginalColumnDataTypeName { get; }

		public override Type ComponentType => typeof(DataRowView);

		public override bool IsReadOnly => true;

		public override Type PropertyType => type;

		public override bool CanResetValue(object component) => false;

		public override object GetValue(object component) => ((DataRowView)component)[FieldName];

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
