/*
 * Part of the partial ControlsSR class, holding the fixed English text for search.
 */
namespace Devart.Shell
{
	public static partial class ControlsSR
	{
		public static string Search
		{
			get { return "Search"; }
		}
	}
}
