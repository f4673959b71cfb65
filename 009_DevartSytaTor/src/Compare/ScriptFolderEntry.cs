namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Where a scripts folder keeps the scripts of one kind of object: whether the kind is written (Include), in a
	/// subfolder of its own (IncludeSubfolder, SubfolderName), under what file name (FileName, %ObjectName% standing for
	/// the object's name) with what extension. A disabled entry is shown but cannot be changed.
	/// </summary>
	public class ScriptFolderEntry
	{
		public const string ObjectNameMacro = "%ObjectName%";

		public string Type { get; set; }

		public bool Include { get; set; } = true;

		public bool IncludeSubfolder { get; set; } = true;

		public string SubfolderName { get; set; }

		public string FileName { get; set; } = ObjectNameMacro;

		public string Extension { get; set; } = ".sql";

		public bool Disabled { get; set; }

		/// <summary>
		/// The kind's name as the structure grid shows it ("Tables").
		/// </summary>
		public string GetTypeDescription()
		{
			return SytaTorUtils.GetStringResourceByType(Type, true);
		}

		public void CopyTo(ScriptFolderEntry entry)
		{
			entry.Type = Type;
			entry.Include = Include;
			entry.IncludeSubfolder = IncludeSubfolder;
			entry.SubfolderName = SubfolderName;
			entry.FileName = FileName;
			entry.Extension = Extension;
			entry.Disabled = Disabled;
		}
	}
}
