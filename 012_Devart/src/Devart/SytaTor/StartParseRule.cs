namespace Devart.SytaTor
{
	/// <summary>
	/// What a script source holds: statements, or a data type alone ("varchar(20)").
	/// </summary>
	public enum StartParseRule
	{
		Script,
		DataType
	}
}
