namespace Devart.SytaTor.Utils
{
	/// <summary>
	/// Texts of the shared file and folder helpers.
	/// </summary>
	public static partial class UtilsSR
	{
		public static string ConfirmFileReplace
		{
			get { return "The file '{0}' already exists. Do you want to replace it?"; }
		}

		public static string ConfirmReplaceExistingFolder
		{
			get { return "The folder '{0}' already exists. Do you want to replace its contents?"; }
		}
	}
}
