namespace Devart.SytaTor
{
	public static partial class TextCompareSR
	{

	}
}
