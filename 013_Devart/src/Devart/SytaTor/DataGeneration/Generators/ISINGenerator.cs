using System.Linq;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// ISIN: a country code, nine letters or digits and the Luhn check digit of its letters read as 10 (A) to 35 (Z).
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*isin.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class ISINGenerator : CheckDigitGeneratorBase
	{
		public ISINGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		private const string Alphanumerics = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		private static readonly string[] Countries = { "US", "GB", "DE", "FR", "JP", "CH", "NL", "CA" };

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = Countries[Random.Next(Countries.Length)] + RandomText(Alphanumerics, 9);
			return body + CheckDigit(body);
		}

		public static int CheckDigit(string body)
		{
			return LuhnCheckDigit(string.Concat(body.Select(c => char.IsDigit(c) ? c.ToString() : (c - 'A' + 10).ToString())));
		}
	}
}
