/*
 * Supplies the fixed caption text Data Comparison as a static property.
 */
namespace Devart.SytaTor
{
	public static partial class UISR
	{
		public static string DataComparison
		{
			get { return "Data Comparison"; }
		}
	}
}
