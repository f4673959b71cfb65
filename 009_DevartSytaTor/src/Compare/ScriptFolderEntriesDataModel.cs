using System.Collections.Generic;
using System.Linq;
using Devart.ComponentModel.Data;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The structure of a scripts folder (option "ScriptsFolderStructure"): an entry a kind of object, by default each
	/// kind a scripts folder holds in its own subfolder (Tables, Views...), one file an object named after it.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(ScriptFolderEntriesDataModelConverter))]
	public class ScriptFolderEntriesDataModel : DataModel<ScriptFolderEntry>
	{
		public static ScriptFolderEntriesDataModel CreateDefault()
		{
			ScriptFolderEntriesDataModel model = new ScriptFolderEntriesDataModel();
			foreach (string type in ScriptFolderUtils.ObjectTypes)
				model.Add(new ScriptFolderEntry { Type = type, SubfolderName = ScriptFolderUtils.GetObjectFolderName(type) });
			return model;
		}

		/// <summary>
		/// Takes the values of the entries given (copies, matched by kind; a kind this model lacks is added).
		/// </summary>
		public void FillFrom(IEnumerable<ScriptFolderEntry> entries)
		{
			if (entries == null)
				return;
			BeginUpdate();
			try
			{
				foreach (ScriptFolderEntry source in entries.ToList())
				{
					ScriptFolderEntry entry = this.FirstOrDefault(e => e.Type == source.Type);
					if (entry == null)
						Add(entry = new ScriptFolderEntry());
					source.CopyTo(entry);
				}
			}
			finally
			{
				EndUpdate();
			}
		}
	}
}
