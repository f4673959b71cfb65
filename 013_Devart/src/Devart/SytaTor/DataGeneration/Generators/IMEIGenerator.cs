using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// IMEI numbers: a type allocation code and serial (14 digits) and the Luhn check digit.
	/// </summary>
	public class IMEIGenerator : CheckDigitGeneratorBase
	{
		public IMEIGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = RandomText(Digits, 14);
			return body + LuhnCheckDigit(body);
		}
	}
}
