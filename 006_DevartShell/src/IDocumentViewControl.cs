namespace Devart.Shell
{
	/// <summary>
	/// The control a document creates for one of its views.
	/// </summary>
	public interface IDocumentViewControl
	{
	}
}
