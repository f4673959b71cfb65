using System;

namespace Devart.Shell
{
	/// <summary>
	/// Marks a class the shell creates when it loads the exports that name it; a module whose Feature is not on is skipped.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class ModuleAttribute : Attribute
	{
		public ModuleAttribute (string id, bool required)
		{
			Id = new Guid(id);
			Required = required;
		}

		public Guid Id { get; }

		public bool Required { get; }

		public string Feature { get; set; }
	}
}
