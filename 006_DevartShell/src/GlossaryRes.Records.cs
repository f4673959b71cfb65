namespace Devart.Shell
{
	/// <summary>
	/// The name of a table's rows.
	/// </summary>
	public static partial class GlossaryRes
	{
		public static string Records
		{
			get { return "Records"; }
		}
	}
}
