using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// EAN-13 bar code numbers: twelve digits and the check digit (weights 1 and 3).
	/// </summary>
	public class EAN13Generator : CheckDigitGeneratorBase
	{
		public EAN13Generator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = RandomText(Digits, 12);
			return body + CheckDigit(body);
		}

		public static int CheckDigit(string body)
		{
			int sum = 0;
			for (int i = 0; i < body.Length; i++)
				sum += (body[i] - '0') * (i % 2 == 0 ? 1 : 3);
			return (10 - sum % 10) % 10;
		}
	}
}
