/*
 * Supplies the fixed caption text of a Find command as a static property.
 */
namespace Devart.SytaTor
{
	public static partial class SR
	{
		public static string FindCmdText
		{
			get { return "Find..."; }
		}
	}
}
