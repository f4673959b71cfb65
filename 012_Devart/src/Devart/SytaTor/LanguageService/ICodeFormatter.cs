namespace Devart.SytaTor.LanguageService
{
	/// <summary>
	/// Lays out SQL text.
	/// </summary>
	public interface ICodeFormatter
	{
		string FormatText(string text, object profile, CodeFormatterSettings settings);

		/// <summary>
		/// The server whose dialect the text is in, where the settings name none.
		/// </summary>
		IServerInformation ServerInformation { get; set; }
	}
}
