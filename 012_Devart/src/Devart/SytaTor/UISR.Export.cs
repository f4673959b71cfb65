namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the export dialog (a scripts folder or a snapshot made from a database, a snapshot or a scripts folder).
	/// </summary>
	public static partial class UISR
	{
		public static string CreateSnapshot
		{
			get { return "Create Snapshot"; }
		}

		public static string CreateScriptsFolder
		{
			get { return "Create Scripts Folder"; }
		}
	}
}
