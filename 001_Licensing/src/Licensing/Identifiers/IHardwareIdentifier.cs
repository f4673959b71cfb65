namespace Licensing.Identifiers
{
	/// <summary>
	/// Initialize with the licence context before asking for the hardware id.
	/// </summary>
	interface IHardwareIdentifier
	{
		void Initialize(m.LicenseContext2 app);
		string GetHardwareId();
	}
}
