using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// How a scripts folder a database is written into is laid out (option "ScriptsFolderStructure"), the export dialog's
	/// Options.
	/// </summary>
	[OptionGroup(Name = "ScriptsFolderSynchronization", Feature = "ComparerScriptsFolder")]
	public class ScriptsFolderSynchronizationOptionGroup : OptionGroup
	{
		public ScriptsFolderSynchronizationOptionGroup()
		{
			AddOption("ScriptsFolderStructure", ScriptFolderEntriesDataModel.CreateDefault());
		}
	}
}
