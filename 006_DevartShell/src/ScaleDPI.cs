using Devart.Shell.Common.Utils;

namespace Devart.Shell
{
	/// <summary>
	/// Sizes at the screen's DPI (as ScaleHelper).
	/// </summary>
	public static class ScaleDPI
	{
		public static int ScaleHorizontal (int value)
		{
			return ScaleHelper.ScaleHorizontal(value);
		}
	}
}
