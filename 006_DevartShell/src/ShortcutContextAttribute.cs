using System;

namespace Devart.Shell
{
	/// <summary>
	/// Marks a component that names a shortcut context: its id, its caption (Name, a static string property of Resource) and
	/// feature.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class ShortcutContextAttribute : Attribute
	{
		public string Id { get; set; }

		public string Name { get; set; }

		public Type Resource { get; set; }

		public string Feature { get; set; }
	}
}
