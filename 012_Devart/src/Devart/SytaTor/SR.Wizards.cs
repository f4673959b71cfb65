/*
 * Supplies a fixed progress page description and a fixed message for an operation the user
 * canceled.
 */
namespace Devart.SytaTor
{
	public static partial class SR
	{
		public static string ProgressPage_Description
		{
			get { return "The operation is in progress"; }
		}

		public static string UserAbort
		{
			get { return "The operation was canceled by the user."; }
		}
	}
}
