namespace Devart.SytaTor
{
	public static partial class DbErrorsRes
	{
		public static string DocumentUnknownProvider
		{
			get { return "The document holds connections that {0} does not support."; }
		}
	}
}
