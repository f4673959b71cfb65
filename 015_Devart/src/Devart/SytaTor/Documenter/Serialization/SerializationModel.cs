/*
 * Defines the root object that is written to and read from the document XML. It carries the
 * generation settings and a list of per-item inclusion flags, both built from a
 * DataGeneratorDocument.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DataGenerator;

namespace Devart.SytaTor.Documenter.Serialization
{
	[Serializable]
	public class SerializationModel
	{
		private SettingsSerializationModel m_settings;
		private List<IncludedSerializationModel> m_includedSection;

		public SerializationModel()
		{ }

		internal SerializationModel(DataGeneratorDocument document)
		{
			// Falls back to default settings when the document has no Properties or
			// GetGenerationModel returns null; otherwise both are passed on. GetGenerationModel is
			// called a second time on that path.
			Settings =  document.Properties == null || document.GetGenerationModel() == null ? new SettingsSerializationModel() : new SettingsSerializationModel(document.Properties, document.GetGenerationModel());

			 // The 10 is only an initial capacity; the list grows to one entry per included-items
			 // pair.
			 IncludedSection = new List<IncludedSerializationModel>(10);
			foreach(KeyValuePair<string, bool> item in document.GetIncludedItems())
			{
				IncludedSection.Add(new IncludedSerializationModel(item.Key, item.Value));
			}
		}

		public SettingsSerializationModel Settings
		{
			get { return m_settings; }
			set { m_settings = value; }
		}

		/// <summary>
		/// Each list entry is written as a Section element inside the IncludedSection element.
		/// </summary>
		[XmlArrayItem("Section")]
		public List<IncludedSerializationModel> IncludedSection
		{
			get { return m_includedSection; }
			set { m_includedSection = value; }
		}
	}
}
