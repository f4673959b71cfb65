using System;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Options of two-valued columns: the share of true (1) values.
	/// </summary>
	[Serializable]
	public class BitGeneratorOptions : GeneratorOptions
	{
		public BitGeneratorOptions()
		{
		}

		public BitGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
		}

		/// <summary>
		/// The probability of a true value, from 0 to 1.
		/// </summary>
		public double TrueProbability { get; set; } = 0.5;
	}
}
