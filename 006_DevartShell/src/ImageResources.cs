namespace Devart.Shell
{
	/// <summary>
	/// The shell's images that callers name rather than number (ids into ServiceManager.Images).
	/// </summary>
	public static class ImageResources
	{
		/// <summary>
		/// The mark of a filtered object: the image the comparison grids draw for a table read through a filter.
		/// </summary>
		public const int Shell_Filter_Applied = 1700;
	}
}
