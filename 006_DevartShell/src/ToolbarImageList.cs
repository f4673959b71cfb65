namespace Devart.Shell
{
	/// <summary>
	/// Images of the tool bars' common buttons by their image ids. The ids are not known here:
	/// images by id are blank placeholders, so each names the blank image.
	/// </summary>
	public static class ToolbarImageList
	{
		public const int Open = 0;

		public const int Save = 0;

		public const int Delete = 0;

		public const int Undo = 0;

		public const int Filter = 0;
	}
}
