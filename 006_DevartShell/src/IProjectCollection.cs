using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// The open projects; by moniker (the project file's path), null when none is open by that name.
	/// </summary>
	public interface IProjectCollection : IEnumerable<IProject>
	{
		IProject this[string moniker] { get; }
	}
}
