using System;

namespace Devart.Shell.Common.Utils
{
	/// <summary>
	/// What FileUtils.ValidatePath checks besides the characters.
	/// </summary>
	[Flags]
	public enum ValidatePathOptions
	{
		None = 0,
		CheckPathNotEmpty = 1
	}
}
