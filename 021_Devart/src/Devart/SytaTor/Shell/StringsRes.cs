namespace Devart.SytaTor.Shell
{
	/// <summary>
	/// Texts of the studio shell's projects.
	/// </summary>
	internal static class StringsRes
	{
		public static string CloseProjectWarning
		{
			get { return "The project cannot be closed while a project is being opened."; }
		}
	}
}
