/*
 * Produces single-precision FLOAT values by converting the decimal drawn by the base class's
 * NextDecimal, rounding it to float precision.
 */
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// FLOAT (single precision) values.
	/// </summary>
	public class RealGenerator : FloatPointGeneratorBase<float>
	{
		public RealGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override float GenerateNextRandom(IDgContext context)
		{
			return (float)NextDecimal();
		}
	}
}
