// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
namespace EvoPdf
{
	/// <summary>A word of HTML text, with the link it belongs to and the size of its block.</summary>
	internal class HtmlWord
	{
		public string Text;

		public string Href;

		public bool Bold;

		public float SizeFactor = 1f;

		/// <summary>True for the first word of a line (a new block or row).</summary>
		public bool NewLine;
	}
}
