namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The MySQL provider's constants, as the readers see them.
	/// </summary>
	public static class Constants
	{
		public const string MySqlProviderId = Devart.SytaTor.Constants.MySqlProviderId;
	}
}
