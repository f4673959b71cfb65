using System;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Password length and the kinds of characters each password holds at least once.
	/// </summary>
	[Serializable]
	public class PasswordGeneratorOptions : StringGeneratorOptions
	{
		public PasswordGeneratorOptions()
		{
			MinLength = 8;
			MaxLength = 16;
		}

		public PasswordGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
			MinLength = 8;
			MaxLength = 16;
		}

		public bool UseUpperCase { get; set; } = true;

		public bool UseLowerCase { get; set; } = true;

		public bool UseDigits { get; set; } = true;

		public bool UseSpecialChars { get; set; } = true;
	}
}
