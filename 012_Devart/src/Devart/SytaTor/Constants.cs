namespace Devart.SytaTor
{
	/// <summary>
	/// Ids shared by the MySQL provider's parts.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// The MySQL provider's id: its document factories, tool windows and console verbs are keyed by it.
		/// </summary>
		public const string MySqlProviderId = "MySql";
	}
}
