using System;
using System.Linq;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Values typed in by the user, each as often as its weight asks; in unique mode each once.
	/// </summary>
	public class WeightedListGeneratorSingleValues : DataGenerator<object>
	{
		private WeightedListGenerator<object> list;

		public WeightedListGeneratorSingleValues(IGeneratorOptions options)
			: base(options)
		{
		}

		public override void Reset()
		{
			base.Reset();
			list = null;
		}

		protected override object GenerateNextRandom(IDgContext context)
		{
			if (list == null)
			{
				var values = ((WeightedListGeneratorSingleValuesOptions)Options).Values;
				if (values == null || !values.Any(v => v != null && v.Weight > 0))
					throw new InvalidOperationException(string.Format("The value list of column '{0}' is empty.", Options.Column?.Name));
				list = new WeightedListGenerator<object>(values.Where(v => v != null).Select(v => Tuple.Create(v.Value, (double)v.Weight)), IsUniqueMode, Random);
			}
			if (!list.CanGenerateNext)
				ThrowCollisionException();
			return list.Next();
		}
	}
}
