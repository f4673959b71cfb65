namespace Devart.SytaTor
{
	/// <summary>
	/// The data comparison document's texts.
	/// </summary>
	public static partial class CompareSR
	{
		public static string NA
		{
			get { return "N/A"; }
		}
	}
}
