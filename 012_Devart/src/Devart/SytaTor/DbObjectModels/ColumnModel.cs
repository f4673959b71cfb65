namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// A column of a table or a view.
	/// </summary>
	public class ColumnModel : DbObjectModel, IColumnModel
	{
		public ColumnModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Column; }
		}

		public bool Nullable { get; set; }

		/// <summary>
		/// A reference to the column's data type model.
		/// </summary>
		public IDbObjectReference DataType { get; set; }

		public string DefaultValue { get; set; }

		private string typeName;

		/// <summary>
		/// The type as SQL writes it; the data type's name when none is given.
		/// </summary>
		public string TypeName
		{
			get { return typeName ?? DataType?.Name; }
			set { typeName = value; }
		}

		public bool IsPrimary { get; set; }

		public bool IsAutoIncrement { get; set; }

		/// <summary>
		/// The expression of a generated column.
		/// </summary>
		public string ComputeExpression { get; set; }

		public virtual bool IsVirtual
		{
			get { return false; }
		}
	}
}
