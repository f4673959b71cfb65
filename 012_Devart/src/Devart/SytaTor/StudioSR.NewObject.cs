namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the studio's New Object command.
	/// </summary>
	public static partial class StudioSR
	{
		public static string NewObjectCmdText
		{
			get { return "New &Object..."; }
		}

		public static string NewObjectCmdToolTip
		{
			get { return "Creates a new database object"; }
		}

		public static string ConnectionRequired
		{
			get { return "A connection is required to create a database object. Do you want to create a connection?"; }
		}
	}
}
