using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Version 4 GUIDs in their 36-character form, drawn from the seeded Random so one seed gives one sequence.
	/// </summary>
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class UniqueidentifierGenerator : DataGenerator<string>
	{
		public UniqueidentifierGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			byte[] bytes = new byte[16];
			Random.NextBytes(bytes);
			bytes[7] = (byte)((bytes[7] & 0x0F) | 0x40);
			bytes[8] = (byte)((bytes[8] & 0x3F) | 0x80);
			return new Guid(bytes).ToString("D");
		}
	}
}
