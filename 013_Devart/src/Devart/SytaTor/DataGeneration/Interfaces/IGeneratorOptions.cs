namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// What every generator reads from its options: the seed, the share of NULLs and uniqueness.
	/// </summary>
	public interface IGeneratorOptions
	{
		int Seed { get; set; }

		int NullsPercentage { get; set; }

		bool IsUnique { get; set; }

		DgColumn Column { get; }

		void Assign(DgColumn column, DgSettings settings);
	}
}
