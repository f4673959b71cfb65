namespace Devart.SytaTor
{
	/// <summary>
	/// The comparison grids' context menu and details panel texts.
	/// </summary>
	public static partial class CompareSR
	{
		public static string ViewDataInDataViewer
		{
			get { return "View Data in Data Viewer"; }
		}

		public static string ViewDiff
		{
			get { return "View Differences"; }
		}

		public static string TextCompareToolWindowCmdToolTip
		{
			get { return "Text Compare Layout"; }
		}
	}
}
