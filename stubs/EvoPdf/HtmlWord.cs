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

		/// <summary>True for a word written against the one before it (no white space between: "int(11)").</summary>
		public bool Glued;

		/// <summary>The outermost table the word is in (from 1; 0 for none), its row and its cell's column there.</summary>
		public int Table;

		public int Row;

		public int Column;
	}
}
