using System;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// The length of the made-up sentences the twaddle generator writes.
	/// </summary>
	[Serializable]
	public class TwaddleGeneratorOptions : StringGeneratorOptions
	{
		public TwaddleGeneratorOptions()
		{
		}

		public TwaddleGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
		}
	}
}
