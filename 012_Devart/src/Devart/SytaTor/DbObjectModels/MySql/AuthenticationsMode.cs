namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// What an account's REQUIRE clause asks of its connections.
	/// </summary>
	public enum AuthenticationsMode
	{
		NotSpecified,

		Any,

		Specified,

		SSL,

		X509,

		CipherRequired
	}
}
