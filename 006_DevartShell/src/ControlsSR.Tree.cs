/*
 * Part of the partial ControlsSR class, holding the fixed Collapse All caption.
 */
namespace Devart.Shell
{
	public static partial class ControlsSR
	{
		public static string CollapseAll
		{
			get { return "Collapse All"; }
		}
	}
}
