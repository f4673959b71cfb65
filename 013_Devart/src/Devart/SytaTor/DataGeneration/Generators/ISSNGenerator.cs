/*
 * Builds ISSN strings from seven random digits and the check character
 * CheckDigitCalculator.Modulo11 returns for them, split by a hyphen after the fourth character.
 */
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// ISSN: seven digits and the modulo 11 check character (X for 10), written NNNN-NNNC.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*issn.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class ISSNGenerator : CheckDigitGeneratorBase
	{
		public ISSNGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = RandomText(Digits, 7);
			string issn = body + CheckDigitCalculator.Modulo11(body);
			// For body 1234567 the result has the form 1234-567C, where C is the check character.
			return issn.Substring(0, 4) + "-" + issn.Substring(4);
		}
	}
}
