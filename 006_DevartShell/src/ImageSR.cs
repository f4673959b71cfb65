namespace Devart.Shell
{
	/// <summary>
	/// Indexes of the shell's images in ServiceManager.Images (the images themselves are blank placeholders here).
	/// </summary>
	public static class ImageSR
	{
		public const int ARROWANGLEDOWN = 0;
	}
}
