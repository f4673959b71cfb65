using System.Xml.Serialization;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Serialization
{
	/// <summary>
	/// A column of a .dgen project: its name and type, the generator (by class Guid) and the generator's options.
	/// </summary>
	public class DgDocumentColumn
	{
		[XmlAttribute]
		public string Name { get; set; }

		[XmlAttribute]
		public string DataType { get; set; }

		[XmlAttribute]
		public bool Checked { get; set; } = true;

		[XmlAttribute]
		public string Generator { get; set; }

		[XmlElement("GeneratorOptions")]
		public GeneratorOptions Options { get; set; }
	}
}
