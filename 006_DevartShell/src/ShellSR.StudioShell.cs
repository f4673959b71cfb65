namespace Devart.Shell
{
	/// <summary>
	/// The studio shell's texts: its start page and skin commands, its projects and its start.
	/// </summary>
	public static partial class ShellSR
	{
		public static string ViewStartPageCmdText
		{
			get { return "Start &Page"; }
		}

		public static string ViewStartPageCmdTooltip
		{
			get { return "Shows the start page"; }
		}

		public static string SkinMenu_DisplayName
		{
			get { return "&Skins"; }
		}

		public static string FileOpenedAsProject
		{
			get { return "The file '{0}' is open as a project."; }
		}

		public static string FileCouldNotBeOpenedAsProject
		{
			get { return "The file '{0}' could not be opened as a project."; }
		}

		/// <summary>
		/// {0}: the time the process started; {1}: how long the start took.
		/// </summary>
		public static string ApplicationStarted
		{
			get { return "Application started at {0} in {1}."; }
		}
	}
}
