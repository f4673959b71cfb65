/*
 * Part of the partial GlossaryRes class, holding fixed English button captions.
 */
namespace Devart.Shell
{
	public static partial class GlossaryRes
	{
		public static string DeleteButton
		{
			get { return "Delete"; }
		}

		public static string CancelButtonText
		{
			get { return "Cancel"; }
		}

		public static string OkButton
		{
			get { return "OK"; }
		}
	}
}
