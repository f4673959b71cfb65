/*
 * The fixed Guid for AiAssistant among the ToolWindows ids.
 */
using System;

namespace Devart.Shell
{
	public static partial class ToolWindows
	{
		public static readonly Guid AiAssistant = new Guid("24807753-6BA9-4D2C-817C-B960D91B4B30");
	}
}
