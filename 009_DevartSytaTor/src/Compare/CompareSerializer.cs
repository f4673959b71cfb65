/*
 * Saves a comparison's setup as XML and restores it into an existing comparison object. Serialize
 * writes the root with its format version, then each side, the options, the subclass's content,
 * the excluded objects and any issues. Deserialize reads the same elements back in that order,
 * rebuilds each side as a database provider and hands the root's child elements to the caller's
 * custom tag reader. Subclasses give the root element's name and a fresh option group, and may add
 * their own content through WriteContent and ReadContent, which have to read back what the other
 * writes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Writes a comparison document (.scomp, .dcomp) and reads it back: both sides (storage type,
	/// schema, connection string), the options, the objects left out of the
	/// script and, for data, the tables compared and the view's settings (read back by the document's reader of
	/// custom tags).
	/// </summary>
	public abstract class CompareSerializer
	{
		protected CompareSerializer(IIocContainer container)
		{
			Container = container;
		}

		/// <summary>
		/// Passed to the provider factory when a side is read back.
		/// </summary>
		public IIocContainer Container { get; }

		public string FormatVersion
		{
			// Written on every document; it is a constant and is not compared with the Version
			// read back into DocumentVersion.
			get { return "1.0"; }
		}

		/// <summary>
		/// The version of the last document read.
		/// </summary>
		public string DocumentVersion { get; private set; }

		protected abstract string RootElement { get; }

		public void Serialize(XmlWriter writer, IStorageComparison comparison, IEnumerable<string> issues = null)
		{
			writer.WriteStartElement(RootElement);
			writer.WriteAttributeString("Version", FormatVersion);
			WriteStorage(writer, "Source", comparison.SourceProvider);
			WriteStorage(writer, "Target", comparison.TargetProvider);
			if (comparison.Options != null)
			{
				writer.WriteStartElement("Options");
				foreach (string name in comparison.Options.OptionNames)
				{
					object value = comparison.Options.GetValue(name);
					writer.WriteStartElement("Option");
					writer.WriteAttributeString("Name", name);
					// A null value leaves out the Value attribute, and Deserialize then sets the
					// option to null. Other values are written with the invariant culture, so 1.5
					// is written as "1.5" whatever the machine's culture.
					if (value != null)
						writer.WriteAttributeString("Value", Convert.ToString(value, CultureInfo.InvariantCulture));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			WriteContent(writer, comparison);
			writer.WriteStartElement("Excluded");
			// With a result, the excluded names are those of objects that could be scripted but
			// are not included. Before any run, a DatabaseComparison's stored list is written
			// instead, and any other comparison with no result writes an empty Excluded element.
			IEnumerable<string> excluded = comparison.Result != null
				? comparison.Result.ComparisonObjects.Where(o => o.CanIncludeInScript && !o.IncludeInScript).Select(o => o.GetObjectFullName())
				: (comparison as DatabaseComparison)?.ExcludedObjects ?? Enumerable.Empty<string>();
			foreach (string name in excluded)
			{
				writer.WriteStartElement("Object");
				writer.WriteAttributeString("Name", name);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			// When issues is null or empty there is no Issues element, and Deserialize then leaves
			// IssuesCache as it was.
			if (issues != null && issues.Any())
			{
				writer.WriteStartElement("Issues");
				foreach (string issue in issues)
					writer.WriteElementString("Issue", issue);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		public void Deserialize(XmlReader reader, CompareSerializationSettings settings)
		{
			// With no resolver, external references in the document, such as a DTD, are not
			// fetched while it loads.
			XmlDocument document = new XmlDocument { XmlResolver = null };
			try
			{
				document.Load(reader);
			}
			catch (XmlException exception)
			{
				throw new XmlSerializationException("The comparison document cannot be read.", exception);
			}
			XmlElement root = document.DocumentElement;
			if (root == null || root.Name != RootElement)
				throw new XmlSerializationException(string.Format("The document is not a {0} document.", RootElement), null);
			// Set before the sides are read, so it holds the document's version even when a later
			// step throws.
			DocumentVersion = root.GetAttribute("Version");
			IStorageComparison comparison = settings.Comparison;
			comparison.SourceProvider = ReadStorage(root["Source"], settings);
			comparison.TargetProvider = ReadStorage(root["Target"], settings);
			// The document's options are applied on top of the comparison's current group, or on a
			// fresh group from CreateOptions. Names the group does not support are skipped, and
			// values arrive as strings.
			IOptionGroup options = comparison.Options ?? CreateOptions();
			foreach (XmlElement option in root["Options"]?.ChildNodes.OfType<XmlElement>() ?? Enumerable.Empty<XmlElement>())
			{
				string name = option.GetAttribute("Name");
				if (options.IsOptionSupported(name))
					options.SetValue(name, option.HasAttribute("Value") ? option.GetAttribute("Value") : null);
			}
			comparison.Options = options;
			ReadContent(root, comparison);
			// The document's own tags (its view's settings) go to the reader the document gave.
			foreach (XmlElement custom in settings.ReadCustomTag == null ? Enumerable.Empty<XmlElement>() : root.ChildNodes.OfType<XmlElement>())
			{
				// Every child element of the root is passed, Source, Options and Excluded
				// included, each through its own XmlNodeReader moved onto that element.
				XmlReader tag = new XmlNodeReader(custom);
				tag.MoveToContent();
				settings.ReadCustomTag(tag);
			}
			if (comparison is DatabaseComparison databaseComparison)
			{
				// The stored list is cleared first, so the excluded set after reading is exactly
				// the document's; with no Excluded element it ends empty.
				databaseComparison.ExcludedObjects.Clear();
				foreach (XmlElement obj in root["Excluded"]?.ChildNodes.OfType<XmlElement>() ?? Enumerable.Empty<XmlElement>())
					databaseComparison.ExcludedObjects.Add(obj.GetAttribute("Name"));
			}
			if (root["Issues"] != null)
				settings.IssuesCache = new IssuesCache(root["Issues"].ChildNodes.OfType<XmlElement>().Select(e => e.InnerText));
		}

		protected abstract IOptionGroup CreateOptions();

		protected virtual void WriteContent(XmlWriter writer, IStorageComparison comparison)
		{
		}

		protected virtual void ReadContent(XmlElement root, IStorageComparison comparison)
		{
		}

		private static void WriteStorage(XmlWriter writer, string element, IMetadataProvider provider)
		{
			if (provider == null)
				return;
			writer.WriteStartElement(element);
			writer.WriteAttributeString("Type", provider.Type.ToString());
			writer.WriteAttributeString("Schema", provider.SchemaName ?? string.Empty);
			if (provider is IDatabaseMetadataProvider database && database.ConnectionSupport != null)
			{
				writer.WriteAttributeString("Server", database.ConnectionSupport.ServerIdentity ?? string.Empty);
				writer.WriteAttributeString("ConnectionString", database.ConnectionSupport.ConnectionString);
			}
			writer.WriteEndElement();
		}

		private IMetadataProvider ReadStorage(XmlElement element, CompareSerializationSettings settings)
		{
			if (element == null)
				return null;
			// Only a database side can be opened here; any other storage type, or a Type that does
			// not parse, fails the whole read.
			if (!Enum.TryParse(element.GetAttribute("Type"), out StorageTypes type) || type != StorageTypes.Database)
				throw new XmlSerializationException(string.Format("The storage {0} cannot be opened here.", element.GetAttribute("Type")), null);
			string connectionString = element.GetAttribute("ConnectionString");
			// A CreateConnection supplied by the caller, as the command line gives, takes
			// precedence; otherwise an open connection to the same server is reused.
			IDataConnectionSupport connection = settings.CreateConnection != null
				? settings.CreateConnection(connectionString)
				: FindConnection(element.GetAttribute("Server"), connectionString);
			return MetadataProviderFactory.CreateDatabaseProvider(Container, connection, element.GetAttribute("Schema"));
		}

		private static IDataConnectionSupport FindConnection(string serverIdentity, string connectionString)
		{
			IDataConnectionService service = ServiceManager.Container.IsRegistered<IDataConnectionService>() ? ServiceManager.GetService<IDataConnectionService>() : null;
			if (service == null)
				throw new XmlSerializationException("No connection service is there to open the document's connections.", null);
			// Servers are matched by identity, ignoring case. When none is open, a new connection
			// is created from the stored connection string.
			IDataConnection open = service.GetConnections(Constants.MySqlProviderId).FirstOrDefault(c => string.Equals(c.ConnectionSupport.ServerIdentity, serverIdentity, StringComparison.OrdinalIgnoreCase));
			return (open ?? service.CreateConnection(Constants.MySqlProviderId, connectionString)).ConnectionSupport;
		}
	}
}
