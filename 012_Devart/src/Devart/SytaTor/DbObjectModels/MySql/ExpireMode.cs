namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// When a MySQL account's password expires, as the users reader takes it from password_expired and
	/// password_lifetime.
	/// </summary>
	public enum ExpireMode
	{
		Never,

		Once,

		Interval,

		Now
	}
}
