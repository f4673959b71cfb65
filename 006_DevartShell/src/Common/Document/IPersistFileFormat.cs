namespace Devart.Shell.Common.Document
{
	/// <summary>
	/// A document saved to a file in one of the formats of its list (formatIndex -1: its own).
	/// </summary>
	public interface IPersistFileFormat
	{
		void Save(string fileName, int formatIndex, bool saveCopy);

		string[] GetFormatList();
	}
}
