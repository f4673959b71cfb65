namespace Devart.Shell
{
	public static partial class ServiceManager
	{
		/// <summary>
		/// The shell is closing: controls made now skip the shell's services.
		/// </summary>
		public static bool IsUnloading { get; internal set; }
	}
}
