/*
 * Part of GlossaryRes, holding fixed English texts for Yes and No buttons and for tables and
 * views.
 */
namespace Devart.Shell
{
	public static partial class GlossaryRes
	{

		public static string NoButton
		{
			get { return "No"; }
		}

		public static string Tables
		{
			get { return "Tables"; }
		}

		public static string Views
		{
			get { return "Views"; }
		}

		public static string YesButton
		{
			get { return "Yes"; }
		}
	}
}
