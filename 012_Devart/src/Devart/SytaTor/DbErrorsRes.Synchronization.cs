namespace Devart.SytaTor
{
	/// <summary>
	/// Errors of the synchronization wizards.
	/// </summary>
	public static partial class DbErrorsRes
	{
		public static string FolderOrFileNameHasInvalidCharacters
		{
			get { return "The folder or file name has invalid characters."; }
		}
	}
}
