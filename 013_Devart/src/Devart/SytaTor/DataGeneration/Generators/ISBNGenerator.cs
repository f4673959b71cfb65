/*
 * Builds ISBN-10 strings without hyphens: nine random digits followed by whatever
 * CheckDigitCalculator.Modulo11 returns for them, joined as text. The column pattern also matches
 * isbn13 names, for which ISBN13Generator declares Priority 3, above this class's 2.
 */
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// ISBN-10: nine digits and the modulo 11 check character (X for 10).
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*isbn.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class ISBNGenerator : CheckDigitGeneratorBase
	{
		public ISBNGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = RandomText(Digits, 9);
			return body + CheckDigitCalculator.Modulo11(body);
		}
	}
}
