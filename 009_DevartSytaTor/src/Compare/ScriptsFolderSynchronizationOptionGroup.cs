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

		/// <summary>
		/// A copy with a copy of the structure, so that an edit changes the group only when it is applied.
		/// </summary>
		public override object Clone()
		{
			ScriptsFolderSynchronizationOptionGroup clone = (ScriptsFolderSynchronizationOptionGroup)base.Clone();
			ScriptFolderEntriesDataModel structure = new ScriptFolderEntriesDataModel();
			structure.FillFrom(GetValue<ScriptFolderEntriesDataModel>("ScriptsFolderStructure"));
			clone.SetValue("ScriptsFolderStructure", structure);
			return clone;
		}
	}
}
