using System;
using System.Drawing;
using System.Windows.Forms;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A "please wait" layer over a control while it is busy: Show puts it up (after a delay, when one is given), Close
	/// takes it down and clears the handle.
	/// </summary>
	public class WaitOverlayControl : Label
	{
		private WaitOverlayControl()
		{
			Text = "Please wait...";
			TextAlign = ContentAlignment.MiddleCenter;
			BackColor = Color.FromArgb(240, 240, 240);
			Dock = DockStyle.Fill;
		}

		public static WaitOverlayControlHandle Show(Control owner)
		{
			return Show(owner, 0);
		}

		public static WaitOverlayControlHandle Show(Control owner, int delay)
		{
			WaitOverlayControlHandle handle = new WaitOverlayControlHandle(owner, new WaitOverlayControl());
			if (delay <= 0)
				handle.Attach();
			else
				handle.AttachAfter(delay);
			return handle;
		}

		public static void Close(ref WaitOverlayControlHandle handle)
		{
			handle?.Dispose();
			handle = null;
		}
	}
}
