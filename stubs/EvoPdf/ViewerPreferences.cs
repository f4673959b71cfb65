// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
namespace EvoPdf
{
	public class ViewerPreferences
	{
		public ViewerPageMode PageMode { get; set; }
	}
}
