using System.Windows.Forms;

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

		/// <summary>
		/// The program's first open form; null where none is open (the command line).
		/// </summary>
		public static IWin32Window MainWindow
		{
			get { return Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null; }
		}
	}
}
