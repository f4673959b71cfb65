namespace Devart.SytaTor
{
	/// <summary>
	/// Numeric ids of the shell's images (ServiceManager.Images) under the names their callers use.
	/// </summary>
	public static class ImageName
	{
		/// <summary>
		/// The picture of a Save Command Line button, as the report dialogs show it.
		/// </summary>
		public const int SaveCommandLine = 1;
	}
}
