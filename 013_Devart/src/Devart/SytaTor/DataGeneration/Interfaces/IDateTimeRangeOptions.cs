using Devart.SytaTor.DataGeneration.Enums;

namespace Devart.SytaTor.DataGeneration.Interfaces
{
	public interface IDateTimeRangeOptions
	{
		DateTimeRangeType DateTimeRange { get; set; }
	}
}
