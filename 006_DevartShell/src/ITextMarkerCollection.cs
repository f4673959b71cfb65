namespace Devart.Shell
{
	/// <summary>
	/// The marks laid over an editor's text.
	/// </summary>
	public interface ITextMarkerCollection : System.IDisposable
	{
		ITextMarker Add(TextMarkerType type, TextSpan span);

		void RemoveAll();
	}
}
