namespace Devart.SytaTor.DataGeneration.Enums
{
	/// <summary>
	/// Random values, or a sequence from the minimum by a step.
	/// </summary>
	public enum ValueDistributionMode
	{
		Random,
		Sequential
	}
}
