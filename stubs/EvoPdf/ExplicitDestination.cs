// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
namespace EvoPdf
{
	public class ExplicitDestination
	{
		public ExplicitDestination(PdfPage destPage)
		{
			DestPage = destPage;
		}

		public PdfPage DestPage { get; set; }
	}
}
