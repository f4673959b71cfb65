namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// A numeric range, inclusive at both ends.
	/// </summary>
	public interface IMinMaxValueOptions
	{
		object MinValue { get; }

		object MaxValue { get; }
	}
}
