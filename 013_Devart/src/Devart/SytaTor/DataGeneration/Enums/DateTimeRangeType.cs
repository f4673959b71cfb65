namespace Devart.SytaTor.DataGeneration.Enums
{
	/// <summary>
	/// Where a date generator's range comes from: fixed values, or an offset from another column of the row.
	/// </summary>
	public enum DateTimeRangeType
	{
		HardValue,
		UserDefined = HardValue,
		OffsetFromColumn
	}
}
