/*
 * Contract for options that load their state from a serialization model passed as an untyped
 * object.
 */
namespace Devart.SytaTor.Documenter.Interfaces
{
    public interface IGenerationFormatOptions
    {
        void LoadFrom(object serializtionModel);
    }
}
