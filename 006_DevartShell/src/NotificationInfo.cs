using System;
using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// A desktop notification: its caption, text and image, how long it stays (milliseconds), and what a click on it does.
	/// </summary>
	public class NotificationInfo
	{
		public string Caption { get; set; }

		public string Text { get; set; }

		public Image Image { get; set; }

		public int AutoHideDelay { get; set; }

		/// <summary>
		/// Called with the id of the item clicked.
		/// </summary>
		public Action<string> ItemClick { get; set; }
	}
}
