using System.Collections.Generic;
using System.Xml.Serialization;

namespace Devart.SytaTor.DataGeneration.Serialization
{
	/// <summary>
	/// A table of a .dgen project: its name, whether it is filled, how many rows, and its columns.
	/// </summary>
	public class DgDocumentTable
	{
		[XmlAttribute]
		public string Name { get; set; }

		[XmlAttribute]
		public bool Checked { get; set; } = true;

		[XmlAttribute]
		public int RowCount { get; set; } = 1000;

		[XmlArrayItem("Column")]
		public List<DgDocumentColumn> Columns { get; set; } = new List<DgDocumentColumn>();
	}
}
