/*
 * Builds thirteen-digit ISMN-13 strings with no hyphens: the fixed prefix 9790, eight random
 * digits, and the check digit that EAN13Generator.CheckDigit computes over the twelve digits
 * before it.
 */
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// ISMN-13: 979-0, eight digits and the EAN-13 check digit.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*ismn_?13.*", Priority = 3)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class ISMN13Generator : CheckDigitGeneratorBase
	{
		public ISMN13Generator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = "9790" + RandomText(Digits, 8);
			return body + EAN13Generator.CheckDigit(body);
		}
	}
}
