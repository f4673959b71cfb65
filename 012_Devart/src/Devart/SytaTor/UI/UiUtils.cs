using System.Drawing;

namespace Devart.SytaTor.UI
{
	/// <summary>
	/// Pictures the screens share. The program holds no art: each is a blank placeholder.
	/// </summary>
	public static class UiUtils
	{
		public static Image LoadingCircle
		{
			get { return new Bitmap(16, 16); }
		}
	}
}
