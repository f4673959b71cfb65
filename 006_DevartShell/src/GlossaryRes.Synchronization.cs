namespace Devart.Shell
{
	/// <summary>
	/// Words of the comparison's progress and synchronization wizards.
	/// </summary>
	public static partial class GlossaryRes
	{
		public static string Column
		{
			get { return "Column"; }
		}

		public static string Info
		{
			get { return "Info"; }
		}

		public static string Output
		{
			get { return "Output"; }
		}

		public static string Value
		{
			get { return "Value"; }
		}
	}
}
