namespace Devart.Shell
{
	/// <summary>
	/// Names of operations and states several windows share.
	/// </summary>
	public static partial class GlossaryRes
	{
		public static string Drop
		{
			get { return "Drop"; }
		}

		public static string Create
		{
			get { return "Create"; }
		}

		public static string Different
		{
			get { return "Different"; }
		}

		public static string Error
		{
			get { return "Error"; }
		}
	}
}
