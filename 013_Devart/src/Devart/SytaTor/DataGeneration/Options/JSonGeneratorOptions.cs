using System;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// JSON documents of up to MaxLength characters with up to MaxProperties properties each.
	/// </summary>
	[Serializable]
	public class JSonGeneratorOptions : StringGeneratorOptions
	{
		public JSonGeneratorOptions()
		{
		}

		public JSonGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public int MaxProperties { get; set; } = 5;
	}
}
