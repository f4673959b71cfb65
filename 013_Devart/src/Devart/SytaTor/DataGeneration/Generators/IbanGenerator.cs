using System.Numerics;
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// International bank account numbers: country code, two check digits (ISO 7064 MOD 97-10) and the country's
	/// basic account number (BBAN) layout.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*iban.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class IbanGenerator : CheckDigitGeneratorBase
	{
		private const string UpperLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		private const string Alphanumerics = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		/// <summary>
		/// Country and BBAN layout: n digits, a letters, c letters or digits.
		/// </summary>
		private static readonly string[][] Countries =
		{
			new[] { "DE", "18n" },
			new[] { "GB", "4a14n" },
			new[] { "FR", "10n11c2n" },
			new[] { "NL", "4a10n" },
			new[] { "ES", "20n" },
			new[] { "IT", "1a10n12c" },
			new[] { "BE", "12n" },
			new[] { "CH", "5n12c" }
		};

		public IbanGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string[] country = Countries[Random.Next(Countries.Length)];
			StringBuilder bban = new StringBuilder();
			int count = 0;
			foreach (char c in country[1])
			{
				if (char.IsDigit(c))
				{
					count = count * 10 + (c - '0');
					continue;
				}
				bban.Append(RandomText(c == 'n' ? Digits : c == 'a' ? UpperLetters : Alphanumerics, count));
				count = 0;
			}
			return country[0] + CheckDigits(country[0], bban.ToString()) + bban;
		}

		/// <summary>
		/// 98 minus the remainder by 97 of BBAN + country + "00", letters read as 10 (A) to 35 (Z).
		/// </summary>
		public static string CheckDigits(string country, string bban)
		{
			int check = 98 - (int)(ToNumber(bban + country + "00") % 97);
			return check.ToString("00");
		}

		/// <summary>
		/// An IBAN is valid when its rearranged number leaves 1 by 97.
		/// </summary>
		public static bool IsValid(string iban)
		{
			return iban != null && iban.Length > 4 && ToNumber(iban.Substring(4) + iban.Substring(0, 4)) % 97 == 1;
		}

		private static BigInteger ToNumber(string text)
		{
			StringBuilder digits = new StringBuilder();
			foreach (char c in text)
				digits.Append(char.IsDigit(c) ? (c - '0').ToString() : (c - 'A' + 10).ToString());
			return BigInteger.Parse(digits.ToString());
		}
	}
}
