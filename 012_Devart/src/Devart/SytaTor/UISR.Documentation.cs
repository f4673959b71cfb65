/*
 * Supplies the fixed text Documentation as a static string property.
 */
namespace Devart.SytaTor
{
	public static partial class UISR
	{
		public static string Documentation
		{
			get { return "Documentation"; }
		}
	}
}
