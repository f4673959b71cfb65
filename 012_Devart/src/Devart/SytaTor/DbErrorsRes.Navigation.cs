namespace Devart.SytaTor
{
	public static partial class DbErrorsRes
	{
		public static string ObjectCouldNotBeShown
		{
			get { return "The object '{0}' could not be shown in Database Explorer."; }
		}
	}
}
