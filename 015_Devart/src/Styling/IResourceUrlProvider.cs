/*
 * Contract that gives a display name for a document model and resolves a resource of a given type
 * and name to a string.
 */
using Devart.SytaTor.Documenter;

namespace Styling
{
    internal interface IResourceUrlProvider
    {
        string GetDisplayName(IDocModel model);
        string ResolveUrl(ResourceType resourceType, string name);
    }
}
