/*
 * Produces DOUBLE values by converting the decimal drawn by the base class's NextDecimal, so any
 * digits beyond double precision are rounded.
 */
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// DOUBLE values.
	/// </summary>
	public class FloatGenerator : FloatPointGeneratorBase<double>
	{
		public FloatGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override double GenerateNextRandom(IDgContext context)
		{
			return (double)NextDecimal();
		}
	}
}
