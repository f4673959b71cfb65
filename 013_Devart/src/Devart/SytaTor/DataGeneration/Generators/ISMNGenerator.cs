using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// ISMN-10: M, eight digits and the check digit of its 979-0 form (M counts as 3).
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*ismn.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class ISMNGenerator : CheckDigitGeneratorBase
	{
		public ISMNGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = RandomText(Digits, 8);
			return "M" + body + EAN13Generator.CheckDigit("9790" + body);
		}
	}
}
