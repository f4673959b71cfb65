using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Whether a script of the user's runs with a synchronization (Predefined) and where its text is: given in the
	/// options, or in a file.
	/// </summary>
	[Flags]
	public enum ExecuteCustomScriptType
	{
		None = 0,
		Predefined = 1,
		UseEmbeddedScript = 2,
		UseExternalScript = 4
	}
}
