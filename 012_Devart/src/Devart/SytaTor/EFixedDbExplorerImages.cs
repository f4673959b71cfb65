namespace Devart.SytaTor
{
	/// <summary>
	/// The Database Explorer's fixed images by name. The image library's numbering is not part of the program: each name
	/// stands for the blank placeholder image (id 0).
	/// </summary>
	public static class EFixedDbExplorerImages
	{
		public const int dxErrorIcon20x20 = 0;
	}
}
