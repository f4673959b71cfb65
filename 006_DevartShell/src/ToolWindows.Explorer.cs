/*
 * The fixed Guids for Explorer and Summary, which differ only in their last digit.
 */
using System;

namespace Devart.Shell
{
	public static partial class ToolWindows
	{
		public static readonly Guid Explorer = new Guid("5B1E0A6C-3E0F-4E43-9A2D-6B8E2C1F7A07");
		public static readonly Guid Summary = new Guid("5B1E0A6C-3E0F-4E43-9A2D-6B8E2C1F7A08");
	}
}
