namespace Devart.Shell
{
	public static partial class ServiceManager
	{
		/// <summary>
		/// The registered shortcuts service, or null.
		/// </summary>
		public static IShortcutManager Shortcuts
		{
			get { return TryGetService<IShortcutManager>(); }
		}
	}
}
