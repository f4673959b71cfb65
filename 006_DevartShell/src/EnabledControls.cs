using System;

namespace Devart.Shell
{
	/// <summary>
	/// The parts of a text style the user set.
	/// </summary>
	[Flags]
	public enum EnabledControls
	{
		None = 0,
		ForeColor = 1,
		BackColor = 2,
		FontStyle = 4
	}
}
