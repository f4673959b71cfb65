namespace Devart.Shell
{
	/// <summary>
	/// A mark an error leaves in an editor's text.
	/// </summary>
	public interface ITextMarker
	{
		TextSpan Span { get; }
	}
}
