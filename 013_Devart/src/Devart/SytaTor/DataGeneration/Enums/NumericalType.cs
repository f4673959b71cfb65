namespace Devart.SytaTor.DataGeneration.Enums
{
	/// <summary>
	/// How numeric values are drawn: Auto by the column's range, explicitly signed/unsigned, or as whole (of a width) or fractional numbers.
	/// </summary>
	public enum NumericalType
	{
		Auto,
		Signed,
		Unsigned,
		Integer,
		Int16,
		Float
	}
}
