/*
 * Part of GlossaryRes, holding fixed English labels for grid columns and row states; each is
 * returned as a literal by a static getter.
 */
namespace Devart.Shell
{
	public static partial class GlossaryRes
	{
		public static string Operation
		{
			get { return "Operation"; }
		}

		public static string Type
		{
			get { return "Type"; }
		}

		public static string Equal
		{
			get { return "Equal"; }
		}

		public static string Warning
		{
			get { return "Warning"; }
		}

		public static string Update
		{
			get { return "Update"; }
		}

		public static string Unknown
		{
			get { return "Unknown"; }
		}

		public static string Inconsistent
		{
			get { return "Inconsistent"; }
		}
	}
}
