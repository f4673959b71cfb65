using System.Drawing;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.UI
{
	public static partial class UiUtils
	{
		/// <summary>
		/// The large picture of a comparison side's kind of storage (database, snapshot, scripts folder...), facing the
		/// way the comparison runs. The program holds no art: a blank placeholder.
		/// </summary>
		public static Image GetLargeStorageTypesImage(StorageTypes type, bool sourceToTarget)
		{
			return new Bitmap(32, 32);
		}

		/// <summary>
		/// The index in the shell's images of the large picture of a side's kind of storage; the program holds no art:
		/// none (-1).
		/// </summary>
		public static int GetLargeStorageTypesImageIndex(StorageTypes type, bool sourceToTarget)
		{
			return -1;
		}
	}
}
