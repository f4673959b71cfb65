namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// The grammar rule script text is parsed from: a whole script, or a data type alone (as information_schema
	/// gives a column's type, or a domain's).
	/// </summary>
	public enum StartParseRule
	{
		Script,
		DataType,
		StartColumnDataType,
		DomainName
	}
}
