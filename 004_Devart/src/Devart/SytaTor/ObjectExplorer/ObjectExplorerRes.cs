namespace Devart.SytaTor.ObjectExplorer
{
	/// <summary>
	/// Texts of the Database Explorer's screens.
	/// </summary>
	internal static class ObjectExplorerRes
	{
		public static string DbExplorerOptionPage_chkShowTableSize_Properties_Caption
		{
			get { return "Show table size"; }
		}
	}
}
