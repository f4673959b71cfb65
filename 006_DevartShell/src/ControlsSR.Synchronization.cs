namespace Devart.Shell
{
	/// <summary>
	/// Texts of the synchronization wizards' grids.
	/// </summary>
	public static partial class ControlsSR
	{
		public static string ExpandAll
		{
			get { return "Expand All"; }
		}
	}
}
