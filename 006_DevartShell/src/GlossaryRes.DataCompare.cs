namespace Devart.Shell
{
	/// <summary>
	/// The names of a data synchronization's row operations.
	/// </summary>
	public static partial class GlossaryRes
	{
		public static string Insert
		{
			get { return "Insert"; }
		}

		public static string Delete
		{
			get { return "Delete"; }
		}
	}
}
