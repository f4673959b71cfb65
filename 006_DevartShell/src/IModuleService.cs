using System;

namespace Devart.Shell
{
	/// <summary>
	/// The modules the shell loaded.
	/// </summary>
	public interface IModuleService
	{
		/// <summary>
		/// Whether the module of that [Module] id is loaded (its feature on).
		/// </summary>
		bool IsModuleRegistered(Guid moduleId);
	}
}
