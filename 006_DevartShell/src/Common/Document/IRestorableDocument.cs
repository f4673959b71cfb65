using System.Threading.Tasks;

namespace Devart.Shell.Common.Document
{
	/// <summary>
	/// A document the shell keeps a copy of, to restore it after the program closed unexpectedly.
	/// </summary>
	public interface IRestorableDocument
	{
		/// <summary>
		/// Writes the document's unsaved state to fileName; false where there was nothing to keep.
		/// </summary>
		bool SaveForRestore(string fileName);

		/// <summary>
		/// Opens the document from its file and puts the kept copy over it.
		/// </summary>
		Task RestoreDocument(string originalFile, string restoredFile);
	}
}
