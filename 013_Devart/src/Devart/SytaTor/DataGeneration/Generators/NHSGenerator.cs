using System.Linq;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// NHS numbers: nine digits weighted 10 down to 2 and the modulo 11 check digit; a body whose check would be 10 is drawn again.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*nhs.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class NHSGenerator : CheckDigitGeneratorBase
	{
		public NHSGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			while (true)
			{
				string body = RandomText(Digits, 9);
				int check = CheckDigit(body);
				if (check < 10)
					return body + check;
			}
		}

		public static int CheckDigit(string body)
		{
			int sum = body.Select((c, i) => (c - '0') * (10 - i)).Sum();
			int check = 11 - sum % 11;
			return check == 11 ? 0 : check;
		}
	}
}
