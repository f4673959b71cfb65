using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.VersionControl;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl
{
    /// <summary>
    /// The GUID in both attributes must match so the factory registration and its COM identity
    /// refer to the same type.
    /// </summary>
    [DocumentFactory("A2B2BBDC-EA75-4843-B862-C0BF1EB855AB", Feature = "SourceControl")]
    [DocumentFactoryExtension(Extension = "scd")]
    [Guid("A2B2BBDC-EA75-4843-B862-C0BF1EB855AB")]
    internal sealed class SourceControlDocumentFactory : IDocumentFactory
    {
        /// <summary>
        /// Chooses the document type by section prefix, checking "Source Control" before "History".
        /// Any other prefix returns null.
        /// </summary>
        public Type GetDocumentType(string section)
        {
            if (section.StartsWith("Source Control"))
            {
                return typeof(SourceControlActions.SourceControlDocument);
            }
#if SOURCE_CONTROL_HISTORY // HistoryDocument is not in the build yet (its HistoryView base is defined nowhere)
            else if (section.StartsWith("History"))
            {
                return typeof(HistoryDocument);
            }
#endif

            return null;
        }

        public bool SupportsView(string document, string view)
        {
            // Design is the only view, and CreateDocument assigns it when none is given.
            return view == "Design";
        }

        public IDocument CreateDocument(string section, IDocumentData data)
        {
            IDocument document = null;
            // Mutates the caller's data, so the caller sees View set to "Design" afterwards.
            if (string.IsNullOrEmpty(data.View) && data is Devart.Shell.Common.Document.DocumentData editable)
            {
                editable.View = "Design";
            }

            try
            {
                if (section.StartsWith("Source Control"))
                {
                    document = new SourceControlActions.SourceControlDocument(section, data);
                }
#if SOURCE_CONTROL_HISTORY // HistoryDocument is not in the build yet (its HistoryView base is defined nowhere)
                else if (section.StartsWith("History"))
                {
                    document = new HistoryDocument(section, data);
                }
#endif
            }
            catch
            {
                (document as IDisposable)?.Dispose();
                throw;
            }

            // Null when the section matches neither prefix.
            return document;
        }
    }
}
