using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// The members an ENUM or SET generator draws from, each with its weight; a provider fills them from the column's type.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(EnumItem))]
	public abstract class EnumGeneratorOptions : GeneratorOptions
	{
		protected EnumGeneratorOptions()
		{
		}

		protected EnumGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public List<WeightedListItem> Values { get; set; }
	}
}
