namespace Devart.Shell
{
	/// <summary>
	/// An error whose description has an HTML form (with links) for the error list.
	/// </summary>
	public interface IHtmlError : IError
	{
		string HtmlDescription { get; }
	}
}
