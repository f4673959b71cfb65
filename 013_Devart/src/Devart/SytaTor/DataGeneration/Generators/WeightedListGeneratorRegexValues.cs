using System;
using System.Linq;
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Picks a pattern by its weight and writes a text matching it (as RegularExpressionGenerator reads patterns), cut
	/// to the column's length; the server converts the text to the column's type.
	/// </summary>
	public class WeightedListGeneratorRegexValues : DataGenerator<object>
	{
		private WeightedListGenerator<RegularExpressionGenerator.Node> list;

		public WeightedListGeneratorRegexValues(IGeneratorOptions options)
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
				var patterns = (((WeightedListGeneratorRegexValuesOptions)Options).Values ?? new System.Collections.Generic.List<WeightedListItem>())
					.Where(v => v != null && v.Weight > 0 && v.Value is string).ToList();
				if (patterns.Count == 0)
					throw new InvalidOperationException(string.Format("The pattern list of column '{0}' is empty.", Options.Column?.Name));
				list = new WeightedListGenerator<RegularExpressionGenerator.Node>(patterns.Select(v => Tuple.Create(RegularExpressionGenerator.Parse((string)v.Value), (double)v.Weight)), false, Random);
			}
			StringBuilder text = new StringBuilder();
			list.Next().Write(text, Random);
			int length = Options.Column?.DataType?.Length ?? 0;
			if (length > 0 && text.Length > length)
				text.Length = length;
			return text.ToString();
		}
	}
}
