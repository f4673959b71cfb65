using Devart.SytaTor.Compare.UI;
using Devart.SytaTor.Interfaces;
using Devart.Shell;

namespace Devart.SytaTor.Compare;

/// <summary>
/// Class describes a method to open a synchronization file in an existing document, reusing it
/// </summary>
internal class DocumentPlusSyncFileOpenStrategy : ISynchronizationFileOpenStrategy
{
	#region ISynchronizationFileOpenStrategy Members

	/// <summary>
	/// Loads a document from a specified file, reusing an already opened document for this file
	/// </summary>
	/// <param name="documentMoniker">A name that should be set for a new document</param>
	/// <param name="syncFilePath">A path to the synchronization file</param>
	/// <param name="connectionSupport">A Data Connection Support instance</param>
	/// <param name="database">A database name</param>
	/// <returns>The opened document</returns>
	public IDocument Open(string documentMoniker, string syncFilePath, IDataConnectionSupport connectionSupport, string database)
	{
		if (!ServiceManager.Documents.Verify(syncFilePath))
		{
			return null;
		}

		// An already open document for this path is reused, so its window is shown again instead
		// of a duplicate being opened.
		IDocument document = ServiceManager.Documents.FindDocument(syncFilePath);
		if (document == null)
		{
			document = SyncFileOpenStrategy.OpenNotSaved(documentMoniker, connectionSupport, database);
		}
		try
		{
			document.Load(syncFilePath);
			// A document found above may already own a window; only a newly created one needs a
			// window here.
			if (document.Window == null)
			{
				ServiceManager.Windows.CreateDocumentWindow(document);
			}
			document.Window.Show();
		}
		catch
		{
			// On failure even a reused, previously open document is closed without saving, losing
			// its unsaved edits.
			ServiceManager.Documents.CloseDocument(document, SaveOptions.DontSave);
			throw;
		}
		return document;
	}

	#endregion
}
