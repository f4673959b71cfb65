using Devart.SytaTor.DataGeneration.Enums;

namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// Options whose values follow a chosen distribution.
	/// </summary>
	public interface IValueDistributionOptions
	{
		ValueDistributionMode ValueDistributionMode { get; set; }
	}
}
