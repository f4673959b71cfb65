/*
 * Declares showing one invalid object in the explorer for a given connection, with no result
 * returned.
 */
using Devart.SytaTor.FindInvalidObjects.Models;

namespace Devart.SytaTor.FindInvalidObjects.Interfaces
{
    public interface IObjectsExplorerNavigator
    {
        void Navigate(IDataConnectionSupport connectionSupport, InvalidObjectModel invalidObjectModel);
    }
}
