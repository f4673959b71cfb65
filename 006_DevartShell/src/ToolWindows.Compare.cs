using System;

namespace Devart.Shell
{
	public static partial class ToolWindows
	{
		/// <summary>
		/// The schema comparison's script preview.
		/// </summary>
		public static readonly Guid ScriptPreview = new Guid("5B1E0A6C-3E0F-4E43-9A2D-6B8E2C1F7D01");
	}
}
