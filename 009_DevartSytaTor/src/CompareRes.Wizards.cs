namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the comparison options editor.
	/// </summary>
	public static partial class CompareRes
	{
		public static string CompareOptionsEditControl_lbSaveArguments_Text
		{
			get { return "Save Command Line..."; }
		}
	}
}
