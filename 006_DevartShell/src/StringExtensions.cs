namespace Devart.Shell
{
	/// <summary>
	/// string.IsNullOrEmpty as an extension of the text.
	/// </summary>
	public static class StringExtensions
	{
		public static bool IsNullOrEmpty(this string text)
		{
			return string.IsNullOrEmpty(text);
		}
	}
}
