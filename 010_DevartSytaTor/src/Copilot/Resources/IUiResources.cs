/*
 * Exposes UI resource text, here only the Database string.
 */
namespace Devart.SytaTor.Copilot.Resources
{
    public interface IUiResources
    {
        string Database { get; }

    }
}
