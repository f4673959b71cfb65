using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// IMEISV numbers: 14 digits of the IMEI and a two-digit software version, no check digit.
	/// </summary>
	public class IMEISVGenerator : CheckDigitGeneratorBase
	{
		public IMEISVGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			return RandomText(Digits, 16);
		}
	}
}
