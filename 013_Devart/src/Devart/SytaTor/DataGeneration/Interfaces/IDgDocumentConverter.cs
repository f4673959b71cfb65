using System.Xml.Linq;

namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// Brings the XML of a .dgen project of an older version up to the current one before it is read.
	/// </summary>
	public interface IDgDocumentConverter
	{
		bool NeedConvert(XDocument document);

		void Convert(XDocument document);
	}
}
