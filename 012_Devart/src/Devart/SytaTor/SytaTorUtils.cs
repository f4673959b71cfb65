namespace Devart.SytaTor
{
	public static class SytaTorUtils
	{
		/// <summary>
		/// The image of an object type. Images are numbered resources the program does not hold: every
		/// type shows the blank placeholder, 0.
		/// </summary>
		public static int GetImageByType(string objectType)
		{
			return 0;
		}
	}
}
