using System;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// The text whose words the shuffled-text generator mixes, and the length of its values.
	/// </summary>
	[Serializable]
	public class ShuffledTextGeneratorOptions : StringGeneratorOptions
	{
		public ShuffledTextGeneratorOptions()
		{
		}

		public ShuffledTextGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
		}

		public string Text { get; set; } = "The quick brown fox jumps over the lazy dog while the cat sleeps in the warm afternoon sun.";
	}
}
