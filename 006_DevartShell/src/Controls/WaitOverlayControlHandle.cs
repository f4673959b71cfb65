using System;
using System.Windows.Forms;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A wait overlay put up by WaitOverlayControl.Show; disposing it takes the overlay down (or keeps a delayed one
	/// from coming up).
	/// </summary>
	public sealed class WaitOverlayControlHandle : IDisposable
	{
		private readonly Control owner;
		private readonly Control overlay;
		private Timer timer;

		internal WaitOverlayControlHandle(Control owner, Control overlay)
		{
			this.owner = owner;
			this.overlay = overlay;
		}

		internal void Attach()
		{
			if (owner.IsDisposed)
				return;
			owner.Controls.Add(overlay);
			overlay.BringToFront();
		}

		internal void AttachAfter(int delay)
		{
			timer = new Timer { Interval = delay };
			timer.Tick += (sender, e) =>
			{
				timer.Stop();
				Attach();
			};
			timer.Start();
		}

		public void Dispose()
		{
			timer?.Dispose();
			timer = null;
			overlay.Parent?.Controls.Remove(overlay);
			overlay.Dispose();
		}
	}
}
