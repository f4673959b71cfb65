using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Vehicle identification numbers (ISO 3779): seventeen characters without I, O and Q; the ninth is the
	/// check character (North American scheme), the tenth a model year code.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = "vin|.*_vin|vin_.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class VINGenerator : CheckDigitGeneratorBase
	{
		private const string Characters = "ABCDEFGHJKLMNPRSTUVWXYZ0123456789";
		private const string YearCodes = "ABCDEFGHJKLMNPRSTVWXY123456789";
		private static readonly int[] Weights = { 8, 7, 6, 5, 4, 3, 2, 10, 0, 9, 8, 7, 6, 5, 4, 3, 2 };

		public VINGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			string vin = RandomText(Characters, 8) + "0" + RandomText(YearCodes, 1) + RandomText(Characters, 7);
			return vin.Substring(0, 8) + CheckCharacter(vin) + vin.Substring(9);
		}

		/// <summary>
		/// The check character of a seventeen-character VIN (its ninth character is not counted): the weighted sum
		/// of the characters' values modulo 11, 10 written as X.
		/// </summary>
		public static char CheckCharacter(string vin)
		{
			int sum = 0;
			for (int i = 0; i < Weights.Length; i++)
				sum += Value(vin[i]) * Weights[i];
			int check = sum % 11;
			return check == 10 ? 'X' : (char)('0' + check);
		}

		private static int Value(char character)
		{
			if (char.IsDigit(character))
				return character - '0';
			// Letters count 1 to 9 in runs: A-H, J-R (without O and Q), S-Z.
			return "0123456789.ABCDEFGH..JKLMN.P.R..STUVWXYZ".IndexOf(character) % 10;
		}
	}
}
