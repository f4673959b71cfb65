using System.Drawing;

namespace Devart.SytaTor.Resources
{
	/// <summary>
	/// The icons of the program's own windows. The program holds none of the art: each is a blank placeholder.
	/// </summary>
	public static class Resources
	{
		private static Icon snapshotFormIcon;

		/// <summary>
		/// The icon of the export dialog (a snapshot or a scripts folder made from a database).
		/// </summary>
		public static Icon SnapshotFormIcon
		{
			get
			{
				if (snapshotFormIcon == null)
				{
					using (Bitmap blank = new Bitmap(16, 16))
						snapshotFormIcon = Icon.FromHandle(blank.GetHicon());
				}
				return snapshotFormIcon;
			}
		}
	}
}
