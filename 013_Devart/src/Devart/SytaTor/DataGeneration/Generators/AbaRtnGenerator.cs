/*
 * Generates nine-digit ABA routing numbers for text columns: eight random digits followed by the
 * check digit that CheckDigit derives from them.
 */
using System.Linq;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// ABA routing transit numbers: eight digits and the check digit making 3(d1+d4+d7) + 7(d2+d5+d8) + (d3+d6+d9) a multiple of 10.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*(aba|routing).*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class AbaRtnGenerator : CheckDigitGeneratorBase
	{
		public AbaRtnGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		private static readonly int[] Weights = { 3, 7, 1, 3, 7, 1, 3, 7 };

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = RandomText(Digits, 8);
			return body + CheckDigit(body);
		}

		public static int CheckDigit(string body)
		{
			// Weights repeat 3, 7, 1 by position, and the ninth digit counts with weight 1. For
			// body 00000001 the sum is 7, so the check digit is 3 and 7 + 3 makes 10; the outer %
			// 10 turns a result of 10 into 0.
			int sum = body.Select((c, i) => (c - '0') * Weights[i]).Sum();
			return (10 - sum % 10) % 10;
		}
	}
}
