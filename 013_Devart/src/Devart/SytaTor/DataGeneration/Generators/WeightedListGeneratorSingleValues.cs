using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Values typed in by the user, with their weights.
	/// </summary>
	public class WeightedListGeneratorSingleValues : WeightedListGenerator<object>
	{
		public WeightedListGeneratorSingleValues(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override IEnumerable<WeightedListItem> GetItems()
		{
			return ((WeightedListGeneratorSingleValuesOptions)Options).Values;
		}

		protected override object GetValue(WeightedListItem item)
		{
			return item.Value;
		}
	}
}
