namespace Devart.Shell
{
	/// <summary>
	/// An error whose description may carry simple HTML tags (links) for the error list.
	/// </summary>
	public interface IHtmlError : IError
	{
		string HtmlDescription { get; }
	}
}
