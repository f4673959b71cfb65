namespace Devart.Shell
{
	/// <summary>
	/// How a document shows in lists: the id of its image.
	/// </summary>
	public interface IDocumentPresentation
	{
		int ImageId { get; }
	}
}
