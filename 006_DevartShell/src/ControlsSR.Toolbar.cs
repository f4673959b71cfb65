namespace Devart.Shell
{
	/// <summary>
	/// The tooltips of a tool bar's collapse/expand button.
	/// </summary>
	public static partial class ControlsSR
	{
		public static string CollapseToolbarToolTip
		{
			get { return "Collapse Toolbar"; }
		}

		public static string ExpandToolbarToolTip
		{
			get { return "Expand Toolbar"; }
		}
	}
}
