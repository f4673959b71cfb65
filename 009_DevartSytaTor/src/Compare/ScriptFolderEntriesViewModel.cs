using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What the scripts folder structure grid edits: its own copy of the entries (the default structure until filled from
	/// an option's).
	/// </summary>
	public class ScriptFolderEntriesViewModel
	{
		public ScriptFolderEntriesViewModel(IIocContainer container)
		{
			Entries = ScriptFolderEntriesDataModel.CreateDefault();
		}

		public ScriptFolderEntriesDataModel Entries { get; }
	}
}
