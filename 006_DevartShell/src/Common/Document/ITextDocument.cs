namespace Devart.Shell.Common.Document
{
	/// <summary>
	/// A document that is a text in a file.
	/// </summary>
	public interface ITextDocument
	{
		string Text { get; set; }

		string FileName { get; set; }
	}
}
