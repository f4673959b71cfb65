namespace Devart.SytaTor.Compare.MetadataProviders
{
	/// <summary>
	/// What the scripts folder side of the source/target page sets: the server the scripts are written for, and the
	/// folder read again when another is chosen.
	/// </summary>
	public abstract partial class ScriptFolderMetadataProvider
	{
		/// <summary>
		/// The version of the server the scripts are written for (a server type's provider keeps it).
		/// </summary>
		public virtual string ServerVersion { get; set; }

		public virtual string Collation { get; set; }

		/// <summary>
		/// Reads the folder again: a folder that can't be read fails here rather than in the comparison.
		/// </summary>
		/// <summary>
		/// Makes the folder when it is missing, so the scripts can be written there.
		/// </summary>
		public void Save()
		{
			System.IO.Directory.CreateDirectory(FolderPath);
		}

		public void Load()
		{
			Close();
			GetObjects();
		}
	}
}
