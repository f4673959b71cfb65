using System;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// Project-wide generation settings that column options start from.
	/// </summary>
	[Serializable]
	public class DgSettings
	{
		public int Seed { get; set; } = 1;

		public int NullsPercentage { get; set; } = 10;

		public int EmptyStringsPercentage { get; set; }

		public int RowCount { get; set; } = 1000;
	}
}
