/*
 * Part of the partial ControlsSR class, holding the caption for visiting the support page.
 */
namespace Devart.Shell
{
	public static partial class ControlsSR
	{
		public static string VisitSupportPage
		{
			get { return "Visit Support Page"; }
		}
	}
}
