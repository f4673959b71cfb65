using System;

namespace Devart.Shell
{
	/// <summary>
	/// The layout an exported tool window asks for.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class ToolWindowLayoutAttribute : Attribute
	{
		public ToolWindowStyle Style { get; set; }
	}
}
