/*
 * Builds seven-character SEDOL codes: six characters drawn from digits and upper-case consonants,
 * with the vowels absent from the set, then the check digit that CheckDigit computes over them.
 */
using System.Linq;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// SEDOL: six digits or consonants weighted 1, 3, 1, 7, 3, 9 (letters count 10 for A to 35 for Z) and the check digit.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*sedol.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class SEDOLGenerator : CheckDigitGeneratorBase
	{
		public SEDOLGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		private const string Characters = "0123456789BCDFGHJKLMNPQRSTVWXYZ";
		private static readonly int[] Weights = { 1, 3, 1, 7, 3, 9 };

		protected override string GenerateNextRandom(IDgContext context)
		{
			string body = RandomText(Characters, 6);
			return body + CheckDigit(body);
		}

		public static int CheckDigit(string body)
		{
			// A letter counts as its offset from A plus 10, so B is 11; the body must be upper
			// case and at most six characters long. For B00000 the sum is 11, which gives check
			// digit 9.
			int sum = body.Select((c, i) => (char.IsDigit(c) ? c - '0' : c - 'A' + 10) * Weights[i]).Sum();
			return (10 - sum % 10) % 10;
		}
	}
}
