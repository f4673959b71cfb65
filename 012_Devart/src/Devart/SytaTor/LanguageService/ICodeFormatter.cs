namespace Devart.SytaTor.LanguageService
{
	/// <summary>
	/// Lays out SQL text.
	/// </summary>
	public interface ICodeFormatter
	{
		string FormatText(string text, object profile, CodeFormatterSettings settings);
	}
}
