namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a MariaDB sequence and its settings.
	/// </summary>
	public class MySqlSequenceModel : MySqlSourceObjectModel
	{
		public MySqlSequenceModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Sequence; }
		}

		public long StartWith { get; set; }

		public long IncrementBy { get; set; }

		public long MinValue { get; set; }

		public long MaxValue { get; set; }

		public long Cache { get; set; }

		public bool IsCycle { get; set; }

		public bool IsTemporary { get; set; }
	}
}
