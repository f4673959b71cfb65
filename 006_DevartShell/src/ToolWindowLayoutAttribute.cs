using System;

namespace Devart.Shell
{
	/// <summary>
	/// The layout an exported tool window asks for: its style, the side it docks to and its width.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class ToolWindowLayoutAttribute : Attribute
	{
		public int Width { get; set; }

		public DockingSide DockingSide { get; set; } = DockingSide.Right;

		public ToolWindowStyle Style { get; set; }
	}
}
