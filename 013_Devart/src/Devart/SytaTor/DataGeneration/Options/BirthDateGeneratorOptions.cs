using System;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// The ages, in whole years on the day of generation, birth dates are drawn for.
	/// </summary>
	[Serializable]
	public class BirthDateGeneratorOptions : GeneratorOptions
	{
		public BirthDateGeneratorOptions()
		{
		}

		public BirthDateGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
		}

		public int MinAge { get; set; } = 18;

		public int MaxAge { get; set; } = 80;
	}
}
