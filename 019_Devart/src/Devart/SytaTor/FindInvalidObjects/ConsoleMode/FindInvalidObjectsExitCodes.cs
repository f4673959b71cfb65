using Devart.SytaTor.Utils.ConsoleMode;

namespace Devart.SytaTor.FindInvalidObjects.ConsoleMode
{
	/// <summary>
	/// FindInvalid exit codes.
	/// </summary>
	public class FindInvalidObjectsExitCodes : CommandLineExitCodes
	{
		/// <summary>
		/// Code for invalid objects found.
		/// </summary>
		public const int InvalidObjectsFound = 101;

		/// <summary>
		/// Code for database isn't specified.
		/// </summary>
		public const int DatabaseNotSpecified = 108;
	}
}
