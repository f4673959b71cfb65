namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the studio's commands.
	/// </summary>
	public static partial class StudioSR
	{
		public static string FindDataCmdText
		{
			get { return "Find Data"; }
		}

		public static string FindDataCmdTooltip
		{
			get { return "Find data in tables"; }
		}
	}
}
