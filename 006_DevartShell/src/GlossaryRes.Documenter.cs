/*
 * Part of the partial GlossaryRes class, holding the fixed word Design.
 */
namespace Devart.Shell
{
	public static partial class GlossaryRes
	{
		public static string Design
		{
			get { return "Design"; }
		}
	}
}
