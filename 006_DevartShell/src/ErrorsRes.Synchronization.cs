namespace Devart.Shell
{
	/// <summary>
	/// Errors of the synchronization wizards.
	/// </summary>
	public static partial class ErrorsRes
	{
		public static string FileNameIsEmpty
		{
			get { return "The file name is empty."; }
		}
	}
}
