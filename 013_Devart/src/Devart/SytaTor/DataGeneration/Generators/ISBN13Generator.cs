/*
 * Builds thirteen-digit ISBN-13 strings without hyphens: the prefix 978 or 979 with equal chance,
 * nine random digits, then the check digit that EAN13Generator.CheckDigit computes over those
 * twelve digits.
 */
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// ISBN-13: the Bookland prefix 978 or 979, nine digits and the EAN-13 check digit.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*isbn_?13.*", Priority = 3)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class ISBN13Generator : CheckDigitGeneratorBase
	{
		public ISBN13Generator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = (Random.Next(2) == 0 ? "978" : "979") + RandomText(Digits, 9);
			return body + EAN13Generator.CheckDigit(body);
		}
	}
}
