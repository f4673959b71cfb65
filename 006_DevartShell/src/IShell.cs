using System.Globalization;

namespace Devart.Shell
{
	/// <summary>
	/// The running shell as its modules see it through ServiceManager.Shell.
	/// </summary>
	public interface IShell
	{
		IProductInfo ProductInfo { get; }

		ShellInitParameters InitParameters { get; }

		IdeType IdeType { get; }

		CultureInfo Culture { get; }

		string GetConfigurationSetting(string name);

		string GetDirectory(ShellDirectoryType directoryType);

		/// <summary>
		/// Raised when the shell closes, before its modules are detached.
		/// </summary>
		event System.Action ModulesUnloading;
	}
}
