namespace Devart.Shell
{
	public static partial class ServiceManager
	{
		/// <summary>
		/// The status bar; without a registered one, the shell's own, which keeps the last text.
		/// </summary>
		public static IStatusBarService StatusBar
		{
			get { return TryGetService<IStatusBarService>() ?? StatusBarService.Instance; }
		}
	}
}
