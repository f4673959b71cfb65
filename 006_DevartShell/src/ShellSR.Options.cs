namespace Devart.Shell
{
	/// <summary>
	/// The shell's texts for the Options dialog.
	/// </summary>
	public static partial class ShellSR
	{
		public static string OptionsForm_ProviderCategories
		{
			get { return "Options > Environment > Categories"; }
		}
	}
}
