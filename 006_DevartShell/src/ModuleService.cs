/*
 * Collects the ids from the Module attributes on the given module objects so callers can ask
 * whether a module id was created. Objects without the attribute add nothing, and a repeated id
 * counts once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Devart.Shell
{
	/// <summary>
	/// The ids of the modules the shell created.
	/// </summary>
	internal sealed class ModuleService : IModuleService
	{
		private readonly HashSet<Guid> ids;

		public ModuleService(IEnumerable<object> modules)
		{
			ids = new HashSet<Guid>(modules.Select(m => m.GetType().GetCustomAttribute<ModuleAttribute>()).Where(a => a != null).Select(a => a.Id));
		}

		public bool IsModuleRegistered(Guid moduleId)
		{
			return ids.Contains(moduleId);
		}
	}
}
