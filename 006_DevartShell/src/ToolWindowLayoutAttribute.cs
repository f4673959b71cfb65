using System;

namespace Devart.Shell
{
	/// <summary>
	/// Where a [ToolWindow] control is first shown: the side it docks to, its width and its style.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class ToolWindowLayoutAttribute : Attribute
	{
		public int Width { get; set; }

		public DockingSide DockingSide { get; set; } = DockingSide.Right;

		public ToolWindowStyle Style { get; set; }
	}
}
