namespace Devart.Shell
{
	/// <summary>
	/// Words of the source-control screens.
	/// </summary>
	public static partial class GlossaryRes
	{
		public static string Data
		{
			get { return "Data"; }
		}
	}
}
