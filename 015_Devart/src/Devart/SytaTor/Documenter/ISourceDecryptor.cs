/*
 * Contract that decrypts the given database object model using the given connection.
 */
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.Documenter
{
    public interface ISourceDecryptor
    {
        void Decrypt(IDataConnectionSupport connection, IDbObjectModel databaseModel);
    }
}
