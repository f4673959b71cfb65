using System.Globalization;

namespace Devart.Shell
{
	/// <summary>
	/// The status bar of a shell without a main window: it keeps what was last set.
	/// </summary>
	internal sealed class StatusBarService : IStatusBarService
	{
		public static readonly StatusBarService Instance = new StatusBarService();

		public string Text { get; private set; } = string.Empty;

		public void SetText(string text)
		{
			Text = text ?? string.Empty;
		}

		public void SetLineColumnChar(int line, int column, int character)
		{
			Text = string.Format(CultureInfo.CurrentCulture, "Ln {0} Col {1} Ch {2}", line, column, character);
		}

		public void Clear()
		{
			Text = string.Empty;
		}
	}
}
