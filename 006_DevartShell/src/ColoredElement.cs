namespace Devart.Shell
{
	/// <summary>
	/// An element of the editor's font and colour settings, by its name (TextElement for a text style).
	/// </summary>
	public class ColoredElement
	{
	}
}
