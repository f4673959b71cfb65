using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Patterns with weights; a column without patterns gets its type's defaults.
	/// </summary>
	[Serializable]
	public abstract class WeightedListGeneratorRegexValuesOptions : GeneratorOptions
	{
		protected WeightedListGeneratorRegexValuesOptions()
		{
		}

		protected WeightedListGeneratorRegexValuesOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public List<WeightedListItem> Values { get; set; }

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			if ((Values == null || Values.Count == 0) && column?.DataType != null)
				Values = GetWeightedListRegexValuesDefaults(column.DataType).ToList();
		}

		protected abstract IEnumerable<WeightedListItem> GetWeightedListRegexValuesDefaults(DgColumnType dbColumnType);
	}
}
