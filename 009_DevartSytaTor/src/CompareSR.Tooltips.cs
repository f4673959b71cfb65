namespace Devart.SytaTor
{
	/// <summary>
	/// Lines of a connection's tooltip in the documents' header panels.
	/// </summary>
	public static partial class CompareSR
	{
		public static string TooltipProviderServer
		{
			get { return "Server: "; }
		}

		public static string TooltipProviderVersion
		{
			get { return "Version: "; }
		}

		public static string TooltipProviderDatabase
		{
			get { return "Database: "; }
		}

		public static string TooltipProviderCategory
		{
			get { return "Category: "; }
		}
	}
}
