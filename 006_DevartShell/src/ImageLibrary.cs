namespace Devart.Shell
{
	/// <summary>
	/// Images of the shell's image library by name. The library's numbering is not part of the program: each name stands
	/// for the blank placeholder image (id 0).
	/// </summary>
	public static class ImageLibrary
	{
		public const int SearchEditorSearch = 0;

		public const int SqlSearchSearchByColumns = 0;

		public const int SqlSearchSearchByName = 0;

		public const int ToolbarStop = 0;
	}
}
