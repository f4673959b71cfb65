namespace Devart.SytaTor
{
	public static partial class TextCompareSR
	{
		public static string ShowLineNumbersCmdTooltip
		{
			get { return "Show line numbers"; }
		}

		public static string WordWrapCmdTooltip
		{
			get { return "Word wrap"; }
		}
	}
}
