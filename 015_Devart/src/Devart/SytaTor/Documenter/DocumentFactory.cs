/*
 * Maps file monikers to document types and builds the documents for files with the ".ddoc"
 * extension, which open in the "Design" view. The provider string given to the constructor is
 * stored once and used both as the provider on new document data and to fetch the service
 * container each document is built with. The shorter CreateDocument overloads all call the
 * eight-argument one, which chooses by lowercased extension, loads an existing file and disposes a
 * partly built document if a step throws.
 */
#region

using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using DataGenerator;
using Devart.SytaTor.Utils;
using Devart.Shell;

#endregion

namespace Devart.SytaTor.Documenter
{
    /// <summary>
    /// Represents an interface that exposes creation of the documents
    /// </summary>
    public class DocumentFactory : IDocumentFactory
    {
        /// <summary>
        /// Fixed at construction and shared by CreateDocData and CreateDocument.
        /// </summary>
        private string _provider;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DocumentFactory(string provider)
        {
            _provider = provider;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Type GetDocumentType(string moniker)
        {
            var extension = string.Empty;
            // Only file-backed monikers get an extension; any other moniker keeps the empty string
            // and so maps to null.
            if (ServiceManager.Documents.IsFileDocument(moniker))
            {
                // Lowercasing lets "Report.DDOC" match ".ddoc" as well.
                extension = Path.GetExtension(moniker).ToLower();
            }

            if (extension == ".ddoc")
            {
                return typeof(DataGeneratorDocument);
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDocumentViewSupported(string moniker, string view)
        {
            // The moniker is not checked: every moniker supports "Design" and no other view.
            return view == "Design";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IPropertyProvider CreateDocData()
        {
            return new BaseDocData() { Provider = _provider };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDocument CreateDocument(string moniker, ref string view, bool createNew, Encoding encoding, IHierarchy hierarchy, INode item, IPropertyProvider docData, bool isModal)
        {
            var extension = string.Empty;
            if (ServiceManager.Documents.IsFileDocument(moniker))
            {
                extension = Path.GetExtension(moniker).ToLower();
            }

            Document document = null;
            try
            {
                if (extension == ".ddoc")
                {
                    // Because view is passed by ref, a null or empty view is written back to the
                    // caller as "Design".
                    if (string.IsNullOrEmpty(view))
                    {
                        view = "Design";
                    }

                    document = new DataGeneratorDocument(ServiceManager.GetContainer(_provider), moniker, view);
                    document.EditorFactoryId = GetType().GUID;
                    if (!createNew)
                    {
                        document.Load(moniker);
                    }
                }
            }
            catch
            {
                // A document exists here only if its constructor succeeded; the bare throw then
                // rethrows the original exception.
                if (document is IDisposable)
                {
                    ((IDisposable)document).Dispose();
                }
                throw;
            }

            // Unsupported extensions give null, not an exception.
            return document;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDocument CreateDocument(string moniker, ref string view, bool createNew, Encoding encoding, IHierarchy hierarchy, INode item, IPropertyProvider docData)
        {
            return CreateDocument(moniker, ref view, createNew, encoding, hierarchy, item, docData, false);
        }

        /// <summary>
        /// The document service's call: it loads the file itself, so the document is created as new.
        /// </summary>
        public IDocument CreateDocument(string moniker, IDocumentData documentData)
        {
            string view = documentData?.View;
            // createNew is true, so the file is not read here; a null documentData yields a null
            // view, which becomes "Design" for a .ddoc moniker.
            return CreateDocument(moniker, ref view, true, documentData?.Encoding, null, null, CreateDocData());
        }
    }
}
