using System;
using System.Reflection;

namespace Devart.Shell
{
	/// <summary>
	/// Marks a control a module exports as a tool window: its id, its caption (Name, the name of a static string property of
	/// Resource, or the text itself), image and feature.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class ToolWindowAttribute : Attribute
	{
		public string Id { get; set; }

		public string Name { get; set; }

		public Type Resource { get; set; }

		public int ImageId { get; set; } = -1;

		public string Feature { get; set; }

		public Guid Guid
		{
			get { return new Guid(Id); }
		}

		public string Caption
		{
			get
			{
				PropertyInfo property = Resource?.GetProperty(Name ?? string.Empty, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
				return property?.GetValue(null) as string ?? Name;
			}
		}
	}
}
