namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of an index of a MySQL table: its kind (FULLTEXT, SPATIAL, UNIQUE), the parser of a FULLTEXT index and the key it backs.
	/// </summary>
	public class MySqlIndexModel : IndexModel
	{
		public MySqlIndexModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public MySqlIndexModificatorType IndexType { get; set; }

		public string ParserName { get; set; }

		/// <summary>
		/// The primary or unique key this index backs, if any.
		/// </summary>
		public IDbObjectReference RelatedKey { get; set; }
	}
}
