namespace Devart.Shell.Core.Interfaces.Services.Window
{
	/// <summary>
	/// An export module that provides tool windows; the shell asks it once, after the modules are loaded.
	/// </summary>
	public interface IToolWindowsProvider
	{
		void ProvideToolWindows(IToolWindowsContributor windowsContributor);
	}
}
