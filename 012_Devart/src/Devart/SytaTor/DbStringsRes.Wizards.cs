namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the product's wizards.
	/// </summary>
	public static partial class DbStringsRes
	{
		public static string AbortWizard
		{
			get { return "Do you want to close the wizard? The settings you made will be lost."; }
		}
	}
}
