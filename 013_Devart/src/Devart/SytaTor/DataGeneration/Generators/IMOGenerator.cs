using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// IMO ship numbers: "IMO", six digits and the check digit (digits weighted 7 to 2, sum modulo 10).
	/// </summary>
	public class IMOGenerator : CheckDigitGeneratorBase
	{
		public IMOGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = RandomText("123456789", 1) + RandomText(Digits, 5);
			return "IMO " + body + CheckDigit(body);
		}

		public static int CheckDigit(string body)
		{
			int sum = 0;
			for (int i = 0; i < body.Length; i++)
				sum += (body[i] - '0') * (7 - i);
			return sum % 10;
		}
	}
}
