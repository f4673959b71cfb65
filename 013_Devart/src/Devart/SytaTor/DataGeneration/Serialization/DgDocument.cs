using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Serialization
{
	/// <summary>
	/// A .dgen project: the connection, the settings and, per table, the row count and each column's generator with its options.
	/// Options are written with their xsi:type, so the option classes must be known to the serializer.
	/// </summary>
	[XmlRoot("DataGenDocument")]
	public class DgDocument
	{
		public const string CurrentVersion = "6.0";

		/// <summary>
		/// The version converters stamp on the projects they bring up to date.
		/// </summary>
		public const string DgenVersion = CurrentVersion;

		[XmlAttribute]
		public string Version { get; set; } = CurrentVersion;

		public string Connection { get; set; }

		public string Database { get; set; }

		public DgSettings Settings { get; set; } = new DgSettings();

		[XmlArrayItem("Table")]
		public List<DgDocumentTable> Tables { get; set; } = new List<DgDocumentTable>();

		/// <summary>
		/// Every non-abstract GeneratorOptions class of the loaded assemblies' data generation namespaces.
		/// </summary>
		public static Type[] KnownOptionTypes()
		{
			return typeof(GeneratorOptions).Assembly.GetTypes()
				.Where(t => typeof(GeneratorOptions).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null)
				.ToArray();
		}

		private static XmlSerializer CreateSerializer()
		{
			return new XmlSerializer(typeof(DgDocument), KnownOptionTypes());
		}

		public void Save(TextWriter writer)
		{
			CreateSerializer().Serialize(writer, this);
		}

		public void Save(string path)
		{
			using (StreamWriter writer = new StreamWriter(path))
				Save(writer);
		}

		/// <summary>
		/// The project; one of an older version is first converted by the registered IDgDocumentConverter.
		/// </summary>
		public static DgDocument Load(TextReader reader)
		{
			try
			{
				XDocument xml = XDocument.Load(reader);
				IIocContainer container = ServiceManager.GetContainer();
				if (xml.Root != null && container.IsRegistered<IDgDocumentConverter>())
				{
					IDgDocumentConverter converter = container.Resolve<IDgDocumentConverter>();
					if (converter.NeedConvert(xml))
						converter.Convert(xml);
				}
				using (XmlReader xmlReader = xml.CreateReader())
					return (DgDocument)CreateSerializer().Deserialize(xmlReader);
			}
			catch (Exception e) when (e is InvalidOperationException || e is XmlException)
			{
				throw new InvalidDataException("The file is not a data generation project: " + (e.InnerException ?? e).Message, e);
			}
		}

		public static DgDocument Load(string path)
		{
			using (StreamReader reader = new StreamReader(path))
				return Load(reader);
		}
	}
}
