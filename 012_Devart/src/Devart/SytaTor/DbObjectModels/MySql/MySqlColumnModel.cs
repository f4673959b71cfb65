namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a column of a MySQL table or view.
	/// </summary>
	public class MySqlColumnModel : ColumnModel, IDbModelComment
	{
		public MySqlColumnModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public MySqlComputedValuesStorageType ComputedValuesStorageType { get; set; }

		public bool Invisible { get; set; }

		/// <summary>
		/// The ROW START and ROW END columns of a system-versioned table.
		/// </summary>
		public bool IsRowStart { get; set; }

		public bool IsRowEnd { get; set; }

		public bool WithoutSystemVersioning { get; set; }

		public bool OnUpdateCurrentTimestamp { get; set; }

		/// <summary>
		/// The spatial reference system of a geometry column (REF_SYSTEM_ID); 0 when none is set.
		/// </summary>
		public uint Srid { get; set; }

		/// <summary>
		/// A generated column (VIRTUAL, STORED or PERSISTENT).
		/// </summary>
		public override bool IsVirtual
		{
			get { return ComputedValuesStorageType != MySqlComputedValuesStorageType.None && ComputedValuesStorageType != MySqlComputedValuesStorageType.NotSupported; }
		}

		/// <summary>
		/// A column's comment is its description.
		/// </summary>
		string IDbModelComment.Comment
		{
			get { return Description; }
			set { Description = value; }
		}
	}
}
