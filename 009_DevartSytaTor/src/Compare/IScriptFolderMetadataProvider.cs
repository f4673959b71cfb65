namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A scripts folder as a comparison side: the objects' DDL in .sql files, one object a file, in a
	/// subfolder for each kind. As a target it takes the synchronized objects' files.
	/// </summary>
	public interface IScriptFolderMetadataProvider : IMetadataProvider
	{
		string FolderPath { get; set; }

		new string SchemaName { get; set; }

		void SetServerInformation(IServerInformation serverInformation);

		/// <summary>
		/// Writes the object's file, replacing the file it was read from.
		/// </summary>
		void WriteObject(SchemaObjectDefinition definition);

		/// <summary>
		/// Takes the object out of the folder: its file goes, or, where the file holds other
		/// statements too, the object's statement goes from it.
		/// </summary>
		void DeleteObject(SchemaObjectDefinition definition);
	}
}
