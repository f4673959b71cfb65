// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
namespace EvoPdf
{
	/// <summary>Something placed on a page.</summary>
	public abstract class PageElement
	{
	}
}
