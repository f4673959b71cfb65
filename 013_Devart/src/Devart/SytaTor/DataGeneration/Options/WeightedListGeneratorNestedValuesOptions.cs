using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Weighted groups of weighted values: each item's Value is the list of its group. A column without a list gets
	/// its type's defaults.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(TimeSpan))]
	[XmlInclude(typeof(List<WeightedListItem>))]
	public abstract class WeightedListGeneratorNestedValuesOptions : GeneratorOptions
	{
		protected WeightedListGeneratorNestedValuesOptions()
		{
		}

		protected WeightedListGeneratorNestedValuesOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public List<WeightedListItem> Values { get; set; }

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			if ((Values == null || Values.Count == 0) && column?.DataType != null)
				Values = GetWeightedListNestedValuesDefaults(column.DataType).ToList();
		}

		protected abstract IEnumerable<WeightedListItem> GetWeightedListNestedValuesDefaults(DgColumnType columnType);
	}
}
