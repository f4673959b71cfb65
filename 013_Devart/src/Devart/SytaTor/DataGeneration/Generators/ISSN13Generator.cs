/*
 * Builds thirteen-digit EAN forms of an ISSN: 977, seven random digits, the fixed pair 00, and the
 * check digit from EAN13Generator.CheckDigit over those twelve digits; nothing is hyphenated.
 */
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// ISSN-13 (EAN form): 977, the seven ISSN digits, 00 and the EAN-13 check digit.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*issn_?13.*", Priority = 3)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class ISSN13Generator : CheckDigitGeneratorBase
	{
		public ISSN13Generator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = "977" + RandomText(Digits, 7) + "00";
			return body + EAN13Generator.CheckDigit(body);
		}
	}
}
