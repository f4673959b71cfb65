namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// A date range given as days after the value of another column of the row.
	/// </summary>
	public interface IOffsetFromColumnOptions
	{
		string SelectedColumn { get; set; }

		bool UseOffsetDetails { get; set; }

		int OffsetFromColumnMinDays { get; set; }

		int OffsetFromColumnMaxDays { get; set; }

		int OffsetFromColumnMinAllowedDays { get; }
	}
}
