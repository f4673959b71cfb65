/*
 * Fills a byte array of random length between MinLength and MaxLength, both included, with random
 * bytes.
 */
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Random bytes, MinLength..MaxLength of them.
	/// </summary>
	[DgOptionsType(typeof(BinaryGeneratorOptions))]
	public class BinaryGenerator : DataGenerator<byte[]>
	{
		public BinaryGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override byte[] GenerateNextRandom(IDgContext context)
		{
			BinaryGeneratorOptions options = (BinaryGeneratorOptions)Options;
			// A MinLength above MaxLength makes Random.Next throw; a length of 0 gives an empty
			// array.
			byte[] value = new byte[Random.Next(options.MinLength, options.MaxLength + 1)];
			Random.NextBytes(value);
			return value;
		}
	}
}
