using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What a document load fills and how it finds its connections.
	/// </summary>
	public class CompareSerializationSettings
	{
		public CompareSerializationSettings(IStorageComparison comparison)
		{
			Comparison = comparison;
		}

		/// <summary>
		/// As a document reads it: its reader of custom tags, and how it opens the connections the file names (by
		/// connection string; by connection model where the document asks the user).
		/// </summary>
		public CompareSerializationSettings(IStorageComparison comparison, Action<System.Xml.XmlReader> readCustomTag, Func<string, IDataConnectionSupport> createConnection, Func<IDataConnectionModel, IDataConnectionSupport> createDocumentConnection)
			: this(comparison)
		{
			ReadCustomTag = readCustomTag;
			CreateConnection = createConnection;
			CreateDocumentConnection = createDocumentConnection;
		}

		public Action<System.Xml.XmlReader> ReadCustomTag { get; }

		public Func<IDataConnectionModel, IDataConnectionSupport> CreateDocumentConnection { get; }

		/// <summary>
		/// The synchronization issues the document held; null when it held none.
		/// </summary>
		public IIssuesCache IssuesCache { get; set; }

		public IStorageComparison Comparison { get; }

		public string Moniker { get; set; }

		public string SorceFolderPath { get; set; }

		public string TargetFolderPath { get; set; }

		/// <summary>
		/// Makes the connection of a saved side from its connection string; when unset, an open
		/// connection of the shell to the same server and login is used, else a new one.
		/// </summary>
		public Func<string, IDataConnectionSupport> CreateConnection { get; set; }
	}
}
