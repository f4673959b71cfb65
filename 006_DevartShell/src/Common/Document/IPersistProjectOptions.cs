using System.Xml;

namespace Devart.Shell.Common.Document
{
	/// <summary>
	/// A document that keeps options of its own in the project file; true when it read or wrote them.
	/// </summary>
	public interface IPersistProjectOptions
	{
		bool LoadProjectOptions(XmlTextReader reader);

		bool SaveProjectOptions(XmlTextWriter writer);
	}
}
