/*
 * Makes a source-control repository one side of a MySQL comparison by passing everything to a
 * MySQL scripts folder provider. Every folder, server version, collation, server type and server
 * information setting, and every write and delete of an object, goes straight to that folder
 * object. This class keeps no state of its own. Setting ServerInformation and calling
 * SetServerInformation do the same thing.
 */
using Devart.Shell;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare.MetadataProviders;

namespace Devart.SytaTor.Compare.MySql
{
	/// <summary>
	/// A repository's MySQL scripts as a comparison side: read from the fetched revision, written as a MySQL scripts
	/// folder there, for the server version and type given.
	/// </summary>
	public class MySqlSourceControlMetadataProvider : SourceControlMetadataProvider, IMySqlScriptsFolderMetadataProvider
	{
		/// <summary>
		/// Created from the same container when the object is made and never replaced, so every
		/// setting read or written here is the folder's.
		/// </summary>
		private readonly MySqlScriptsFolderMetadataProvider folder;

		public MySqlSourceControlMetadataProvider(IIocContainer container)
		{
			folder = new MySqlScriptsFolderMetadataProvider(container);
		}

		public override string FolderPath
		{
			get { return folder.FolderPath; }
			set { folder.FolderPath = value; }
		}

		public override string ServerVersion
		{
			get { return folder.ServerVersion; }
			set { folder.ServerVersion = value; }
		}

		public override string Collation
		{
			get { return folder.Collation; }
			set { folder.Collation = value; }
		}

		public MySqlServerType ServerType
		{
			get { return folder.ServerType; }
			set { folder.ServerType = value; }
		}

		public override IServerInformation ServerInformation
		{
			get { return folder.ServerInformation; }
			set { folder.SetServerInformation(value); }
		}

		public void SetServerInformation(IServerInformation serverInformation)
		{
			folder.SetServerInformation(serverInformation);
		}

		public void WriteObject(SchemaObjectDefinition definition)
		{
			folder.WriteObject(definition);
		}

		public void DeleteObject(SchemaObjectDefinition definition)
		{
			folder.DeleteObject(definition);
		}
	}
}
