using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Devart.Shell;
using Devart.SytaTor.Snapshot;

namespace Devart.SytaTor.Compare.MetadataProviders
{
	/// <summary>
	/// A snapshot file as a comparison side: the objects of a database as they were when the snapshot was taken, with
	/// what it says of that database (XML: a Snapshot element with Database, Server, ServerVersion, Date and CategoryId,
	/// and an Object element of each object with its Type, Name, Text and Definition).
	/// </summary>
	public class SnapshotMetadataProvider : IMetadataProvider
	{
		private List<SchemaObjectDefinition> objects;

		public SnapshotMetadataProvider(IIocContainer container, string snapshotPath)
		{
			SnapshotPath = snapshotPath;
		}

		public StorageTypes Type
		{
			get { return StorageTypes.Snapshot; }
		}

		public string SnapshotPath { get; }

		/// <summary>
		/// Null until Open has read the file.
		/// </summary>
		public ISnapshotInfo SnapshotInfo { get; private set; }

		public string SchemaName
		{
			get { return SnapshotInfo?.DatabaseName; }
		}

		/// <summary>
		/// A snapshot has no live server to ask.
		/// </summary>
		public IServerInformation ServerInformation
		{
			get { return null; }
		}

		/// <summary>
		/// Reads the file; InvalidSnapshotException when it is missing or not a snapshot.
		/// </summary>
		public void Open()
		{
			XElement root;
			try
			{
				root = XDocument.Load(SnapshotPath).Root;
			}
			catch (Exception exception) when (exception is IOException || exception is XmlException || exception is UnauthorizedAccessException || exception is ArgumentException)
			{
				throw new InvalidSnapshotException(exception.Message, exception);
			}
			if (root == null || root.Name != "Snapshot")
				throw new InvalidSnapshotException(string.Format("{0} is not a schema snapshot.", SnapshotPath));
			SnapshotInfo = new SnapshotInfo
			{
				DatabaseName = (string)root.Attribute("Database"),
				ServerName = (string)root.Attribute("Server"),
				ServerVersion = (string)root.Attribute("ServerVersion"),
				Date = DateTime.Parse((string)root.Attribute("Date") ?? "0001-01-01", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
				CategoryId = Guid.TryParse((string)root.Attribute("CategoryId"), out Guid category) ? category : Guid.Empty
			};
			objects = root.Elements("Object").Select(o => new SchemaObjectDefinition((string)o.Attribute("Type"), (string)o.Attribute("Name"), (string)o.Element("Text"), (string)o.Element("Definition"))).ToList();
		}

		public bool IsOpen
		{
			get { return objects != null; }
		}

		public void Close()
		{
			objects = null;
		}

		public IList<SchemaObjectDefinition> GetObjects()
		{
			if (objects == null)
				Open();
			return objects;
		}

		/// <summary>
		/// Takes a snapshot: writes the objects and what is said of their database to the file.
		/// </summary>
		public static void Save(string snapshotPath, ISnapshotInfo info, IEnumerable<SchemaObjectDefinition> objects)
		{
			XElement root = new XElement("Snapshot",
				new XAttribute("Database", info.DatabaseName ?? string.Empty),
				new XAttribute("Server", info.ServerName ?? string.Empty),
				new XAttribute("ServerVersion", info.ServerVersion ?? string.Empty),
				new XAttribute("Date", info.Date.ToString("o", CultureInfo.InvariantCulture)),
				new XAttribute("CategoryId", info.CategoryId),
				objects.Select(o => new XElement("Object", new XAttribute("Type", o.ObjectType), new XAttribute("Name", o.Name), new XElement("Text", o.Text), new XElement("Definition", o.Definition))));
			new XDocument(root).Save(snapshotPath);
		}
	}
}
