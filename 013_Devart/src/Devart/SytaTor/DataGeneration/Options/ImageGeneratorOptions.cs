using System;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// PNG pictures of MinSize..MaxSize pixels a side.
	/// </summary>
	[Serializable]
	public class ImageGeneratorOptions : GeneratorOptions
	{
		public ImageGeneratorOptions()
		{
		}

		public ImageGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public int MinSize { get; set; } = 16;

		public int MaxSize { get; set; } = 64;
	}
}
