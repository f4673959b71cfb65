namespace Devart.Shell.Images
{
	/// <summary>
	/// The shell's pictures as XAML. The program holds no art: each is empty, and XamlImage draws a blank placeholder.
	/// </summary>
	public static class ShellImages
	{
		public static string Warning
		{
			get { return string.Empty; }
		}
	}
}
