namespace Devart.SytaTor
{
	/// <summary>
	/// Texts about database connections.
	/// </summary>
	public static partial class DbStringsRes
	{
		public static string ConnectionNotFound
		{
			get { return "Connection not found."; }
		}
	

		public static string FindInDbExplorerCmdText
		{
			get { return "Find in Database Explorer"; }
		}

		public static string FindInDbExplorerCmdTooltip
		{
			get { return "Show the object in Database Explorer"; }
		}

		public static string FindInObjectExplorerCmdText
		{
			get { return "Find in Object Explorer"; }
		}

		public static string FindInObjectExplorerCmdTooltip
		{
			get { return "Show the object in Object Explorer"; }
		}
	}
}
