namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What a comparison compares: the schemas' objects or the tables' rows. The other names are the
	/// spellings the callers use for the same kinds.
	/// </summary>
	public enum ComparisonType
	{
		None = 0,
		Schema = 1,
		Data = 2,

		Schemas = Schema,
		DatabaseComparison = Schema,
		DataComparison = Data,
	}
}
