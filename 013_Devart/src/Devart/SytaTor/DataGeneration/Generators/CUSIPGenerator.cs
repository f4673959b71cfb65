using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// CUSIP numbers: six issuer characters, two issue characters and the check digit.
	/// </summary>
	public class CUSIPGenerator : CheckDigitGeneratorBase
	{
		private const string Characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		public CUSIPGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = RandomText(Digits, 3) + RandomText(Characters, 5);
			return body + CheckDigit(body);
		}

		/// <summary>
		/// Letters count 10 (A) to 35 (Z); every second value is doubled and the digits of the products summed.
		/// </summary>
		public static int CheckDigit(string body)
		{
			int sum = 0;
			for (int i = 0; i < body.Length; i++)
			{
				char c = body[i];
				int value = char.IsDigit(c) ? c - '0' : c - 'A' + 10;
				if (i % 2 == 1)
					value *= 2;
				sum += value / 10 + value % 10;
			}
			return (10 - sum % 10) % 10;
		}
	}
}
