using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Ranges of values with weights; a column without ranges gets its type's defaults.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(WeightedListRangeItem))]
	public abstract class WeightedListGeneratorRangeValuesOptions : GeneratorOptions
	{
		protected WeightedListGeneratorRangeValuesOptions()
		{
		}

		protected WeightedListGeneratorRangeValuesOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public List<WeightedListItem> Values { get; set; }

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			if ((Values == null || Values.Count == 0) && column?.DataType != null)
				Values = GetWeightedListRangeValuesDefaults(column.DataType).ToList();
		}

		protected abstract IEnumerable<WeightedListItem> GetWeightedListRangeValuesDefaults(DgColumnType columnType);
	}
}
