/*
 * Declares script generation for invalid object models on a connection, in two kinds, alter and
 * drop. Each kind is sent either to a new document or to the clipboard, which makes four
 * operations taking the same argument types.
 */
using System.Collections.Generic;
using Devart.SytaTor.FindInvalidObjects.Models;

namespace Devart.SytaTor.FindInvalidObjects.Interfaces
{
    public interface IFixScriptGenerator
    {
        void AlterScriptToNewDocument(IDataConnectionSupport connectionSupport, IEnumerable<InvalidObjectModel> invalidObjectModel);
        void AlterScriptToClipboard(IDataConnectionSupport connectionSupport, IEnumerable<InvalidObjectModel> invalidObjectModel);
        void DropScriptToNewDocument(IDataConnectionSupport connectionSupport, IEnumerable<InvalidObjectModel> invalidObjectModels);
        void DropScriptToClipboard(IDataConnectionSupport connectionSupport, IEnumerable<InvalidObjectModel> invalidObjectModels);
    }
}
