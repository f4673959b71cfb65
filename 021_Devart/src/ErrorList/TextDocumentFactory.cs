/*
 * Registers TextDocument as the document type for every extension ("*") and for "txt", adds a
 * "General" new-file item, and adds a text file filter used for import and export. The factory
 * supplies no document data of its own, and CreateDocument returns a TextDocument for any path,
 * with no check of the path.
 */
using Devart.Shell;
using System;
using System.Runtime.InteropServices;

namespace ErrorList;

[NewFileDialogItem(Category = "General", IconLarge = "ShellImages.txt_32", IconSmall = "ShellImages.txt_16", Name = "TextFileDisplayName", Description = "TextFileDescription", NamePattern = "TextFile.txt", Resource = typeof(ShellSR))]
[NewFileDialogCategory("General", Description = "MiscFilesDescription", Name = "MiscFilesDisplayName", Resource = typeof(ShellSR))]
[DocumentFactory("53a7c83d-519b-4bd6-b883-deda5c53759d")]
[DocumentFactoryExtension(Extension = "*", Order = 1048576)]
[DocumentFactoryExtension(Extension = "txt", Order = 1048577)]
[DocumentFactoryFilter(Resource = typeof(GlossaryRes), Name = "TextFileFilter", Usage = FilterUsages.ExportImport, Order = 16402)]
[Guid("53a7c83d-519b-4bd6-b883-deda5c53759d")]
internal sealed class TextDocumentFactory : IDocumentFactory
{
    public IDocumentData CreateDocumentData()
    {
        return null;
    }

    public Type GetDocumentType(string e)
    {
        return typeof(TextDocument);
    }

    public IDocument CreateDocument(string e, IDocumentData a)
    {
        return new TextDocument(e, a);
    }
}
