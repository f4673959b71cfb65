using System.IO;
using Devart.SytaTor.Compare.UI;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Interfaces;
using Devart.Shell;
using Devart.Shell.Common.Document;

namespace Devart.SytaTor.Compare;

/// <summary>
/// Class describes a method to open a synchronization file as a new untitled (not saved yet) document
/// </summary>
internal class SyncFileOpenStrategy : ISynchronizationFileOpenStrategy
{
    /// <summary>
    /// Loads a document from a specified file and deletes this file afterwards
    /// </summary>
    /// <param name="documentMoniker">A name that should be set for a new document</param>
    /// <param name="syncFilePath">A path to the synchronization file</param>
    /// <param name="connectionSupport">A Data Connection Support instance</param>
    /// <param name="database">A database name</param>
    /// <returns>A new untitled (not saved yet) document</returns>
    public IDocument Open(string documentMoniker, string syncFilePath, IDataConnectionSupport connectionSupport, string database)
    {
        // A file that fails verification yields null instead of an exception, so callers must
        // handle a null document.
        if (!ServiceManager.Documents.Verify(syncFilePath))
        {
            return null;
        }

        IDocument document = OpenNotSaved(documentMoniker, connectionSupport, database);

        try
        {
            document.Reload(syncFilePath);
            // as document was no longer needed as a sync file we delete it
            File.Delete(syncFilePath);
            Document internalDocument = document as Document;
            if (internalDocument != null)
            {
                // Marking the document new and modified makes it act as unsaved, so closing it
                // prompts for a save instead of writing back to the deleted path.
                internalDocument.IsNew = true;
                internalDocument.SetModified(true);
            }
            ServiceManager.Windows.CreateDocumentWindow(document);
            document.Window.Show();
        }
        catch
        {
            // On any failure the half-built document is closed without saving, so no empty window
            // stays open, and the exception is rethrown.
            ServiceManager.Documents.CloseDocument(document, SaveOptions.DontSave);
            throw;
        }
        return document;
    }

    /// <summary>
    /// Creates a new document with a specified moniker and connection settings 
    /// </summary>
    /// <param name="documentMoniker">A name that should be set for a new document</param>
    /// <param name="connectionSupport">A Data Connection Support instance</param>
    /// <param name="database">A database name</param>
    /// <returns>A new untitled (not saved yet) document</returns>
    public static IDocument OpenNotSaved(string documentMoniker, IDataConnectionSupport connectionSupport, string database)
    {
        // The moniker is also set as Name, so the untitled document shows that name until it is
        // saved.
        IDocument document = ServiceManager.Documents.CreateDocument(documentMoniker, new DocumentData { View = "Code" });

        document.Name = documentMoniker;
        if (document is ISqlDocument sqlDocument)
        {
            // Null connection or empty database keeps whatever defaults the new SQL document
            // already has.
            if (connectionSupport != null)
                sqlDocument.ConnectionSupport = connectionSupport;
            if (!string.IsNullOrEmpty(database))
                sqlDocument.DatabaseName = database;
        }

        return document;
    }
}
