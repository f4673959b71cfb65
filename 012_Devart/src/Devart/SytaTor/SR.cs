namespace Devart.SytaTor
{
	/// <summary>
	/// The product's general texts (partial: each part adds the texts its callers name).
	/// </summary>
	public static partial class SR
	{
		public static string ProductActivationCannotFindServer
		{
			get { return "Cannot connect to the server. Check your Internet connection and try again."; }
		}
	}
}
