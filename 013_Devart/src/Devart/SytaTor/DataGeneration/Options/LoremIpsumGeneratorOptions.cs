using System;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Placeholder Latin text of MinLength..MaxLength characters.
	/// </summary>
	[Serializable]
	public class LoremIpsumGeneratorOptions : StringGeneratorOptions
	{
		public LoremIpsumGeneratorOptions()
		{
		}

		public LoremIpsumGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
		}
	}
}
