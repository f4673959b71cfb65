/*
 * Fixed English texts for linking: the database prompt, the system label with its & mnemonic
 * marker, and the folder caption.
 */
namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Texts of the version-control screens.
	/// </summary>
	internal static partial class VersionControlSR
	{
		public static string SelectDatabaseToLink
		{
			get { return "Select a database to link"; }
		}

		public static string SourceControlSystem
		{
			get { return "Source control &system:"; }
		}

		public static string PromptCreateDatabaseFolder_Comment
		{
			get { return "Folder for the database scripts"; }
		}
	}
}
