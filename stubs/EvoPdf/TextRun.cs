// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
namespace EvoPdf
{
	/// <summary>Text placed on a page, in points from the top left corner.</summary>
	internal class TextRun
	{
		public string Text;

		public float X;

		public float Y;

		public float Size;

		public bool Bold;
	}
}
