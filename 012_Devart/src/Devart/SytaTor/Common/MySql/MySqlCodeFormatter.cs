using Devart.SytaTor.LanguageService;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Keeps the layout the server gives: the program has no SQL formatter of its own.
	/// </summary>
	public class MySqlCodeFormatter : ICodeFormatter
	{
		public string FormatText(string text, object profile, CodeFormatterSettings settings)
		{
			return text;
		}

		public IServerInformation ServerInformation { get; set; }
	}
}
