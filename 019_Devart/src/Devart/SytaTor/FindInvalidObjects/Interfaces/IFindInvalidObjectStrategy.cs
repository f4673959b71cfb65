/*
 * Declares one search routine, given a container, a progress reporter, search parameters and a
 * shared object text cache.
 */
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects.Interfaces
{
    public interface IFindInvalidObjectStrategy
    {
        void Find(IIocContainer container, IFindInvalidObjectProgress progress, FindInvalidObjectParameters parameters, TextCache objectsTextCache);
    }
}
