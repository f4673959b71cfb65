namespace Devart.Shell
{
	/// <summary>
	/// Texts of the export dialog (a scripts folder or a snapshot made from a database, a snapshot or a scripts folder).
	/// </summary>
	public static partial class ErrorsRes
	{
		public static string EmptyDirectory
		{
			get { return "The destination path is not specified."; }
		}

		public static string FolderNotExists
		{
			get { return "The folder {0} does not exist."; }
		}
	}
}
