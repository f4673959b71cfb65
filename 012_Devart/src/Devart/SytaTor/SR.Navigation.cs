/*
 * Supplies a fixed error message used when an error's document cannot be opened.
 */
namespace Devart.SytaTor
{
	public static partial class SR
	{
		public static string ErrorNavigationFailedExists
		{
			get { return "The place of the error cannot be shown: its document cannot be opened."; }
		}
	}
}
