using System;

namespace Devart.Shell
{
	/// <summary>
	/// Names a module (by id) that must be loaded before the module it marks.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class ModuleDependencyAttribute : Attribute
	{
		public ModuleDependencyAttribute (string moduleId)
		{
			ModuleId = new Guid(moduleId);
		}

		public Guid ModuleId { get; }
	}
}
