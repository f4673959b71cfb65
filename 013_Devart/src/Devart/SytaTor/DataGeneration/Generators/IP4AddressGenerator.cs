using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// IPv4 addresses in dotted decimal notation; the first octet is 1 to 223 (no "this network", no multicast).
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgMatchPattern(Table = ".*", Column = "(.*_)?ip(_?v4)?(_?addr(ess)?)?|.*ip_?addr(ess)?.*", Priority = 2)]
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class IP4AddressGenerator : DataGenerator<string>
	{
		public IP4AddressGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			return string.Format("{0}.{1}.{2}.{3}", Random.Next(1, 224), Random.Next(256), Random.Next(256), Random.Next(1, 255));
		}
	}
}
