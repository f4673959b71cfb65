using System;
using System.Drawing;
using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// The studio's desktop notifications: a small window at the bottom right of the screen with the notification's image,
	/// caption and text, on the shell's thread. It closes after the notification's delay (none: when clicked); a click on
	/// it calls the notification's ItemClick and closes it.
	/// </summary>
	public class NotificationService : INotificationService
	{
		public void ShowNotivication (NotificationInfo notification)
		{
			if (ServiceManager.SyncInvoke.InvokeRequired)
				ServiceManager.SyncInvoke.BeginInvoke(new Action<NotificationInfo>(Show), new object[] { notification });
			else
				Show(notification);
		}

		private static void Show (NotificationInfo notification)
		{
			Form form = new Form
			{
				FormBorderStyle = FormBorderStyle.FixedToolWindow,
				Text = notification.Caption,
				ShowInTaskbar = false,
				TopMost = true,
				StartPosition = FormStartPosition.Manual,
				Size = new Size(360, 96)
			};
			if (notification.Image != null)
				form.Controls.Add(new PictureBox { Image = notification.Image, Dock = DockStyle.Left, Width = notification.Image.Width + 16, SizeMode = PictureBoxSizeMode.CenterImage });
			Label text = new Label { Text = notification.Text, Dock = DockStyle.Fill, Padding = new Padding(8), AutoEllipsis = true };
			form.Controls.Add(text);
			text.BringToFront();
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			form.Location = new Point(area.Right - form.Width - 8, area.Bottom - form.Height - 8);

			EventHandler click = delegate
			{
				form.Close();
				notification.ItemClick?.Invoke(null);
			};
			text.Click += click;
			foreach (Control control in form.Controls)
				if (control != text)
					control.Click += click;
			if (notification.AutoHideDelay > 0)
			{
				Timer timer = new Timer { Interval = notification.AutoHideDelay };
				timer.Tick += delegate { form.Close(); };
				form.FormClosed += delegate { timer.Dispose(); };
				timer.Start();
			}
			form.FormClosed += delegate { form.Dispose(); };
			form.Show();
		}
	}
}
