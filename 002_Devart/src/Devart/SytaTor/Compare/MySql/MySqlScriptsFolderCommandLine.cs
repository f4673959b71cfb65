using Devart.Shell;
using Devart.SytaTor.Compare.ConsoleMode;

namespace Devart.SytaTor.Compare.MySql
{
	/// <summary>
	/// The "scriptsfolder" verb for MySQL; all behaviour comes from the base provider.
	/// </summary>
	[CommandLineProvider("scriptsfolder", Feature = "ComparerScriptsFolder")]
	internal class MySqlScriptsFolderCommandLine : ScriptsFolderCommandLineProvider
	{
		public MySqlScriptsFolderCommandLine()
			: base(Constants.MySqlProviderId)
		{
		}
	}
}
