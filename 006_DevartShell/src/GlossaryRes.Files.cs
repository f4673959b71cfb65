namespace Devart.Shell
{
	/// <summary>
	/// File dialog filters.
	/// </summary>
	public static partial class GlossaryRes
	{
		public static string AnyFileFilter
		{
			get { return "All files (*.*)|*.*"; }
		}
	}
}
