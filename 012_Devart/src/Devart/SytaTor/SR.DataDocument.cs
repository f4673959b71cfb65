/*
 * Adds to SR the message shown while errors are processed.
 */
namespace Devart.SytaTor
{
	public static partial class SR
	{
		public static string ProcessingErrors
		{
			get { return "Processing errors..."; }
		}
	}
}
