namespace Devart.SytaTor
{
	public static partial class DbErrorsRes
	{
		public static string DocumentUnknownProvider
		{
			get { return "The document was made by a provider {0} does not have."; }
		}
	}
}
