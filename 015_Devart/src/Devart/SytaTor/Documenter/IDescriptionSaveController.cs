/*
 * Contract for saving a description text for a document model through a given data connection.
 */
using Devart.SytaTor.Documenter.Presenter;

namespace Devart.SytaTor.Documenter
{
    public interface IDescriptionSaveController
    {
        void Save(IDataConnection connection, IDocModel model, string description);
    }
}
