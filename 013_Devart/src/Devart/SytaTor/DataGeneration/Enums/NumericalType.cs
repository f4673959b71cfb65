namespace Devart.SytaTor.DataGeneration.Enums
{
	/// <summary>
	/// How numeric values are drawn: Auto by the column's range, or explicitly signed/unsigned.
	/// </summary>
	public enum NumericalType
	{
		Auto,
		Signed,
		Unsigned
	}
}
