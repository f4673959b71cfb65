/*
 * Each value picks an issuer row at random, pads its prefix with random digits to one short of the
 * row's length, then appends the Luhn digit of that body; repeats and NULLs are handled by
 * DataGenerator.Next.
 */
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Card numbers with the issuers' prefixes and lengths and a valid Luhn check digit.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*(credit|card).*(number|num|no)|.*creditcard.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class CreditCardGenerator : CheckDigitGeneratorBase
	{
		/// <summary>
		/// Prefix and length: Visa, MasterCard (51-55), American Express (34, 37), Discover.
		/// </summary>
		private static readonly string[][] Issuers =
		{
			new[] { "4", "16" },
			new[] { "51", "16" }, new[] { "52", "16" }, new[] { "53", "16" }, new[] { "54", "16" }, new[] { "55", "16" },
			new[] { "34", "15" }, new[] { "37", "15" },
			new[] { "6011", "16" }
		};

		public CreditCardGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			// All nine rows are equally likely, so the five MasterCard rows come up five times as
			// often as Visa's single row.
			string[] issuer = Issuers[Random.Next(Issuers.Length)];
			int length = int.Parse(issuer[1]);
			StringBuilder body = new StringBuilder(issuer[0]);
			// For "34" with length 15: 15 - 1 - 2 = 12 random digits give a 14-character body.
			body.Append(RandomText(Digits, length - 1 - issuer[0].Length));
			// The appended digit completes the full length, 15 in that example.
			return body.ToString() + LuhnCheckDigit(body.ToString());
		}
	}
}
