using System;

namespace Devart.Shell
{
	/// <summary>
	/// The ids of the studio shell's own tool windows.
	/// </summary>
	public static class ShellToolWindows
	{
		public static readonly Guid PropertyBrowser = new Guid("5B1E0A6C-3E0F-4E43-9A2D-6B8E2C1F7A03");

		public static readonly Guid FindReplace = new Guid("5B1E0A6C-3E0F-4E43-9A2D-6B8E2C1F7A04");

		public static readonly Guid FindResults = new Guid("5B1E0A6C-3E0F-4E43-9A2D-6B8E2C1F7A05");
	}
}
