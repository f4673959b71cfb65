/*
 * Adds the Password label to the shared SR text class.
 */
namespace Devart.SytaTor
{
	public static partial class SR
	{
		public static string Password
		{
			get { return "Password"; }
		}
	}
}
