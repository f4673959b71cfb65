/*
 * Contract for creating a new data connection and for testing whether a given connection is
 * supported.
 */
using Devart.SytaTor.Documenter.Presenter;

namespace Devart.SytaTor.Documenter
{
    public interface IConnectionController
    {
        IDataConnection NewConnection();
        bool IsSupported(IDataConnection connection);
    }
}
