using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// The control a tool window hosts; the window service tells it when its window is activated and closed.
	/// </summary>
	public class ToolWindowControl : UserControl
	{
		public virtual void OnToolWindowActivated ()
		{
		}

		/// <summary>
		/// False keeps the window open.
		/// </summary>
		protected virtual bool OnToolWindowClosing ()
		{
			return true;
		}

		protected virtual void OnToolWindowClosed ()
		{
		}

		internal bool CanClose ()
		{
			return OnToolWindowClosing();
		}

		internal void NotifyClosed ()
		{
			OnToolWindowClosed();
		}
	}
}
