using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// UPC-A: eleven digits and the check digit (odd positions weigh 3).
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*upc.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class UPCGenerator : CheckDigitGeneratorBase
	{
		public UPCGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = RandomText(Digits, 11);
			return body + EAN13Generator.CheckDigit("0" + body);
		}
	}
}
