using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Identification numbers: random characters from an alphabet followed by the check digit of the scheme.
	/// </summary>
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public abstract class CheckDigitGeneratorBase : DataGenerator<string>
	{
		protected const string Digits = "0123456789";

		protected CheckDigitGeneratorBase(IGeneratorOptions options)
			: base(options)
		{
		}

		protected string RandomText(string alphabet, int length)
		{
			StringBuilder builder = new StringBuilder(length);
			for (int i = 0; i < length; i++)
				builder.Append(alphabet[Random.Next(alphabet.Length)]);
			return builder.ToString();
		}

		/// <summary>
		/// The Luhn check digit of a string of digits.
		/// </summary>
		public static int LuhnCheckDigit(string digits)
		{
			int sum = 0;
			for (int i = 0; i < digits.Length; i++)
			{
				int digit = digits[digits.Length - 1 - i] - '0';
				if (i % 2 == 0)
				{
					digit *= 2;
					if (digit > 9)
						digit -= 9;
				}
				sum += digit;
			}
			return (10 - sum % 10) % 10;
		}
	}
}
