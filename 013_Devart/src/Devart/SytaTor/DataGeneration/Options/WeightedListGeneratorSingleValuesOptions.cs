using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// A list of values with weights; a column without a list gets its type's defaults.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(TimeSpan))]
	public abstract class WeightedListGeneratorSingleValuesOptions : GeneratorOptions
	{
		protected WeightedListGeneratorSingleValuesOptions()
		{
		}

		protected WeightedListGeneratorSingleValuesOptions(IIocContainer container)
			: base(container, null)
		{
		}

		protected WeightedListGeneratorSingleValuesOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public List<WeightedListItem> Values { get; set; }

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			if ((Values == null || Values.Count == 0) && column?.DataType != null)
				Values = GetWeightedListSingleValuesDefaults(column.DataType).ToList();
		}

		protected abstract IEnumerable<WeightedListItem> GetWeightedListSingleValuesDefaults(DgColumnType dbColumnType);
	}
}
