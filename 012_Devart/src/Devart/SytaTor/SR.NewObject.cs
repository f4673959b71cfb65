/*
 * Supplies the fixed caption and tooltip texts of the command that creates a database object.
 */
namespace Devart.SytaTor
{
	public static partial class SR
	{
		public static string NewObjectNewCmdText
		{
			get { return "Database &Object..."; }
		}

		public static string NewObjectNewCmdToolTip
		{
			get { return "Creates a new database object"; }
		}
	}
}
