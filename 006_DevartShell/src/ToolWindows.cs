using System;

namespace Devart.Shell
{
	/// <summary>
	/// The ids of the shell's tool windows (partial: each part adds the windows it provides).
	/// </summary>
	public static partial class ToolWindows
	{
		public static readonly Guid ErrorList = new Guid("5B1E0A6C-3E0F-4E43-9A2D-6B8E2C1F7A01");

		public static readonly Guid Output = new Guid("5B1E0A6C-3E0F-4E43-9A2D-6B8E2C1F7A02");
	}
}
