/*
 * Declares a search of one named database, using the given parameters, progress reporter and
 * object text cache.
 */
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects.Interfaces
{
    public interface IInvalidObjectsSearcher
    {
        void Search(string databaseName, FindInvalidObjectParameters parameters, IFindInvalidObjectProgress progress, TextCache objectsTextCache);
    }
}
