// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
namespace EvoPdf
{
	/// <summary>Page size in points (A4 by default).</summary>
	public class PdfPageSize
	{
		public float Width { get; set; } = 595f;

		public float Height { get; set; } = 842f;
	}
}
