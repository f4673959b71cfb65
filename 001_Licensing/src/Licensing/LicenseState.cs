namespace Licensing
{
	/// <summary>
	/// The state of the current licence session. Only Valid and Trial let the product run licensed.
	/// </summary>
	internal enum LicenseState
	{
		None,
		NotFound,
		Invalid,
		Valid,
		Trial,
		Expired,
		HostExpired,
		Blocked,
		ServerTimeout
	}
}
