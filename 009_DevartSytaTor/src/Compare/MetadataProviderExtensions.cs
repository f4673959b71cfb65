namespace Devart.SytaTor.Compare
{
	public static class MetadataProviderExtensions
	{
		/// <summary>
		/// Whether the side names what it reads: a database side its connection and database, a scripts folder side its
		/// folder; other sides (a snapshot, a repository) are checked when they open.
		/// </summary>
		public static bool IsValid(this IMetadataProvider provider)
		{
			if (provider is IDatabaseMetadataProvider database)
				return database.ConnectionSupport != null && !string.IsNullOrEmpty(database.SchemaName);
			if (provider is IScriptFolderMetadataProvider folder)
				return !string.IsNullOrEmpty(folder.FolderPath);
			return provider != null;
		}
	}
}
