/*
 * Delegate that picks an element builder for a property and, through the ref parameter, may change
 * the caller's badge string.
 */
using Devart.SytaTor.Documenter;

namespace ElementBuilding
{
    internal delegate IElementBuilder ElementBuilderResolver(IProperty item, ref string badge);
}
