namespace Devart.SytaTor
{
	/// <summary>
	/// File dialog filters of the command-line editors.
	/// </summary>
	public static partial class DbStringsRes
	{
		public static string ArgFileFilter
		{
			get { return "Arguments files (*.txt)|*.txt|All files (*.*)|*.*"; }
		}
	}
}
