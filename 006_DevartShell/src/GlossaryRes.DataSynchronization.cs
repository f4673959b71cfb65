namespace Devart.Shell
{
	/// <summary>
	/// Words of the data synchronization wizard.
	/// </summary>
	public static partial class GlossaryRes
	{
		public static string Options
		{
			get { return "Options"; }
		}
	}
}
