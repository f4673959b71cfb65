/*
 * Part of the partial GlossaryRes class, holding fixed English labels; each is a static property
 * whose getter returns the same literal on every call.
 */
namespace Devart.Shell
{
	public static partial class GlossaryRes
	{
		public static string Ready
		{
			get { return "Ready"; }
		}

		public static string Source
		{
			get { return "Source"; }
		}

		public static string Target
		{
			get { return "Target"; }
		}

		public static string Identical
		{
			get { return "Identical"; }
		}

		public static string Objects
		{
			get { return "Objects"; }
		}

		public static string Warnings
		{
			get { return "Warnings"; }
		}
	}
}
