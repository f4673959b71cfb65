/*
 * Contract that maps an object type name to an image string for HTML output.
 */
namespace Devart.SytaTor.Documenter
{
    public interface IHtmlImageProvider
    {
        string GetImage(string objectType);
    }
}
