namespace Devart.Shell
{
	/// <summary>
	/// The language a text editor highlights.
	/// </summary>
	public enum TextEditorType
	{
		Text,
		XML,
		SQL
	}
}
