/*
 * Writes a DataGeneratorDocument to XML through a SerializationModel and reads the model back
 * using one XmlSerializer. GetInstance creates that single instance on first use.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using DataGenerator;
using Devart.SytaTor;
using Devart.SytaTor.Documenter.Serialization;

internal class DocumentXmlSerializer
{
	private XmlSerializer m_serializer;

	#region Construction

	private static DocumentXmlSerializer instance;

	private DocumentXmlSerializer() 
	{
		// PdfOptionsSerializationModel is passed as an extra type that the serializer may meet
		// while handling the model graph.
		m_serializer = new XmlSerializer(typeof(SerializationModel), new Type[] {typeof(PdfOptionsSerializationModel)});
	}

	public static DocumentXmlSerializer GetInstance()
	{
		// Builds the serializer on the first call and returns the same instance afterwards.
		if(instance == null)
			instance = new DocumentXmlSerializer();

		return instance;
	}

	#endregion

	#region Methods

	internal void WriteDocument(XmlTextWriter writer, DataGeneratorDocument persistingData)
	{
		SerializationModel document = new SerializationModel(persistingData);

		writer.WriteStartDocument();
		// These comments are written ahead of the serialized root element.
		writer.WriteComment(" Devart (www.vendor.example), Documenter document file ");
		writer.WriteComment(" Modifying this generated file will probably render it invalid ");
		m_serializer.Serialize(writer, document);
		writer.WriteEndDocument();
	}

	public SerializationModel ReadDocument(XmlTextReader reader)
	{
		if(reader != null)
			reader.XmlResolver = null;
		try
		{
			return m_serializer.Deserialize(reader) as SerializationModel;
		}
		catch(Exception ex)
		{
			// Any deserialization failure reaches callers wrapped, together with the reader, in an
			// XmlSerializationException.
			throw new XmlSerializationException(ex, reader);
		}
	}

	#endregion

}
