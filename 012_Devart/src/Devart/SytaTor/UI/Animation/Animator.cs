/*
 * Produces spinner frames on a WinForms timer that runs on the UI thread. Each tick advances a
 * frame index through twelve positions and raises FrameChanged with that frame's bitmap. A bitmap
 * is drawn on first use and then cached for reuse. Dispose stops the timer and frees every cached
 * bitmap, so subscribers must not keep the images after that.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Devart.SytaTor.UI.Animation
{
	/// <summary>
	/// A "loading" spinner: while started, raises FrameChanged every 100 ms with the next 16x16 frame (an arc turned
	/// 30 degrees further each time).
	/// </summary>
	public sealed class Animator : IDisposable
	{
		private const int FrameCount = 12;
		private readonly Timer timer = new Timer { Interval = 100 };
		private readonly Image[] frames = new Image[FrameCount];
		private int frame;

		public Animator ()
		{
			timer.Tick += (sender, e) => NextFrame();
		}

		public event EventHandler<Image> FrameChanged;

		public void Start ()
		{
			timer.Start();
			NextFrame();
		}

		public void Stop ()
		{
			timer.Stop();
		}

		private void NextFrame ()
		{
			// Start shows frame 1 first, not 0, and the index wraps from 11 back to 0.
			frame = (frame + 1) % FrameCount;
			FrameChanged?.Invoke(this, frames[frame] ?? (frames[frame] = DrawFrame(frame)));
		}

		private static Image DrawFrame (int index)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			using (Pen pen = new Pen(SystemColors.Highlight, 2f))
			{
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				// Frame 3, for example, starts its 270-degree arc at 3 * 360 / 12 = 90 degrees.
				graphics.DrawArc(pen, 2, 2, 12, 12, index * 360f / FrameCount, 270f);
			}
			return bitmap;
		}

		public void Dispose ()
		{
			timer.Dispose();
			foreach (Image image in frames)
				image?.Dispose();
		}
	}
}
