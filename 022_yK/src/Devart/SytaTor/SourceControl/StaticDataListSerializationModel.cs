using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Devart.Shell.Common;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The tables whose rows a link keeps (a link's LinkedData, StaticData.xml). Lists from version
	/// ValidatedSDListVersion on hold names as the provider's name converter validates them; older
	/// lists are validated when read.
	/// </summary>
	[Serializable]
	[XmlRoot("StaticData")]
	public class StaticDataListSerializationModel
	{
		public StaticDataListSerializationModel()
		{
			Tables = new List<string>();
		}

		public StaticDataListSerializationModel(List<string> tables, int version)
		{
			Tables = tables ?? new List<string>();
			Version = version;
		}

		[XmlAttribute("Version")]
		public int Version { get; set; }

		[XmlArrayItem("Table"), XmlArray("Tables")]
		public List<string> Tables { get; set; }

		public List<string> GetLinkedData(ISchemaObjectNameConverter nameConverter)
		{
			if (Version >= LinkSerializationModel.ValidatedSDListVersion)
				return Tables.ToList();
			return Tables.Select(name => nameConverter.Validate(name, (IServerInformation)null)).ToList();
		}

		public static void Serialize(IEnumerable<string> tables, string filePath)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(StaticDataListSerializationModel));
			using (Stream stream = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
				serializer.Serialize(stream, new StaticDataListSerializationModel(tables.ToList(), LinkSerializationModel.ValidatedSDListVersion));
		}

		/// <summary>
		/// The list in the file; a missing file gives an empty list, and so does an unreadable one
		/// unless throwOnError.
		/// </summary>
		public static List<string> DeserializeLinkList(string filePath, ISchemaObjectNameConverter nameConverter, bool throwOnError)
		{
			if (!File.Exists(filePath))
				return new List<string>();
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(StaticDataListSerializationModel));
				using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
					return ((StaticDataListSerializationModel)serializer.Deserialize(stream)).GetLinkedData(nameConverter);
			}
			catch (Exception ex) when (!throwOnError)
			{
				Tracer.WriteException(ex);
				return new List<string>();
			}
		}
	}
}
