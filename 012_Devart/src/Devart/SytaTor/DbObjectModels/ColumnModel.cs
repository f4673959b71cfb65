namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// A column of a table or a view.
	/// </summary>
	public class ColumnModel : DbObjectModel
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
	}
}
