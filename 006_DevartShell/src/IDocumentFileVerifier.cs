namespace Devart.Shell
{
	/// <summary>
	/// Asked before a file of its extension (DocumentFileVerifierAttribute) is opened; false keeps the file closed.
	/// </summary>
	public interface IDocumentFileVerifier
	{
		bool Verify(string filePath);
	}
}
