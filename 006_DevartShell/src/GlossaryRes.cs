namespace Devart.Shell
{
	/// <summary>
	/// Common words of the shell's texts.
	/// </summary>
	public static partial class GlossaryRes
	{
		public static string Version
		{
			get { return "Version"; }
		}

		public static string General
		{
			get { return "General"; }
		}
	}
}
