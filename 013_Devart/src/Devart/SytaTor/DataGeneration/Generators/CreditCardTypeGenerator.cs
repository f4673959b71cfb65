/*
 * Picks one of four card issuer names, each with equal chance, for text columns whose name
 * contains card type, with or without an underscore.
 */
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// The names of card issuers.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = ".*card_?type.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class CreditCardTypeGenerator : DataGenerator<string>
	{
		/// <summary>
		/// Each call gives every entry the same chance, so adding a name lowers each other name's
		/// share.
		/// </summary>
		public static readonly string[] CardTypes = { "Visa", "MasterCard", "American Express", "Discover" };

		public CreditCardTypeGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			return CardTypes[Random.Next(CardTypes.Length)];
		}
	}
}
