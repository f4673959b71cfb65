using Devart.SytaTor.UI.CommandLineSettingsEditor;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
	/// <summary>
	/// What the /scriptsfolder command line writes: the connection (and password), the database, the folder, whether the
	/// tables' rows go too and whether the folder's scripts are deleted first.
	/// </summary>
	public class ScriptsFolderCommandLineParameters : ConnectableCommandLineParameters
	{
		public string DatabaseName { get; set; }

		public bool NeedDecrypt { get; set; }

		public string Path { get; set; }

		public bool IncludeData { get; set; }

		public bool ShouldClearFolder { get; set; }
	}
}
