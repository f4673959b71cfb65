namespace Devart.Shell
{
	/// <summary>
	/// A document that marks its errors in its editor.
	/// </summary>
	public interface IErrorMarkerProvider
	{
		void CreateErrorMarker(IError error);
	}
}
