using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Extentions
{
	public static class DateTimeOptionsExtensions
	{
		/// <summary>
		/// Fits date-time options to their column: fractions of a second are drawn only when the column keeps them
		/// (a fractional-seconds precision above zero).
		/// </summary>
		public static void ApplyColumnDateTimeSettings(this ITimeFractionOptions options, DgColumn column)
		{
			if ((column.DataType.Precision ?? 0) <= 0)
			{
				options.IsRandomizeFraction = false;
				options.MinFraction = 0;
				options.MaxFraction = 0;
			}
		}
	}
}
