namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// A range, inclusive at both ends, inside the allowed limits.
	/// </summary>
	public interface IMinMaxValueOptions
	{
		object MinValue { get; set; }

		object MaxValue { get; set; }

		object MinAllowedValue { get; }

		object MaxAllowedValue { get; }
	}
}
