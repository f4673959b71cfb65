namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the settings dialog of a link.
	/// </summary>
	internal static partial class SourceControlRes
	{
		public static string SourceControlDocumentOptionsForm_this_Text
		{
			get { return "Source Control Settings"; }
		}

		public static string SourceControlDocumentOptionsForm_lbCaption_Text
		{
			get { return "Source Control options of the link:"; }
		}
	}
}
