namespace Devart.Shell
{
	public static partial class ServiceManager
	{
		private static readonly IWaitService waitCursor = new WaitCursorService();

		/// <summary>
		/// The registered wait indicator; the wait cursor where none is.
		/// </summary>
		public static IWaitService Wait
		{
			get { return TryGetService<IWaitService>() ?? waitCursor; }
		}
	}
}
