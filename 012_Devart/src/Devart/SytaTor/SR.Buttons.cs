namespace Devart.SytaTor
{
	/// <summary>
	/// The product's button texts.
	/// </summary>
	public static partial class SR
	{
		public static string CloseButtonText
		{
			get { return "&Close"; }
		}
	}
}
