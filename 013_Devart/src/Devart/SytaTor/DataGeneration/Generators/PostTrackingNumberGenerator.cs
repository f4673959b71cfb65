using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Postal tracking numbers of the UPU S10 form: a two-letter service code, eight digits, the check digit (weights
	/// 8, 6, 4, 2, 3, 5, 9, 7 modulo 11; 10 is written 0 and 11 is written 5) and a country code.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*track.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class PostTrackingNumberGenerator : CheckDigitGeneratorBase
	{
		private static readonly string[] ServiceCodes = { "RR", "RA", "CP", "EE", "LX", "UA" };
		private static readonly string[] Countries = { "US", "GB", "DE", "FR", "CA", "JP", "NL", "CH" };
		private static readonly int[] Weights = { 8, 6, 4, 2, 3, 5, 9, 7 };

		public PostTrackingNumberGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string serial = RandomText(Digits, 8);
			return ServiceCodes[Random.Next(ServiceCodes.Length)] + serial + CheckDigit(serial) + Countries[Random.Next(Countries.Length)];
		}

		public static int CheckDigit(string serial)
		{
			int sum = 0;
			for (int i = 0; i < 8; i++)
				sum += (serial[i] - '0') * Weights[i];
			int check = 11 - sum % 11;
			return check == 10 ? 0 : check == 11 ? 5 : check;
		}
	}
}
