using System.Collections.Generic;

namespace Devart.Shell.UI
{
	/// <summary>
	/// A window part that adds UI contexts of its own while it has the focus; null for none.
	/// </summary>
	public interface IUIContextProvider
	{
		IEnumerable<string> Contexts { get; }
	}
}
