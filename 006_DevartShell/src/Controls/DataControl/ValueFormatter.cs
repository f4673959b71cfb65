namespace Devart.Shell.Controls.DataControl
{
	/// <summary>
	/// Writes values as a filter's text takes them; the filter dialog hands it to the expression replacement, which
	/// this program's filters, holding no expression of the other side, never call on.
	/// </summary>
	public class ValueFormatter
	{
	}
}
