namespace Devart.Shell
{
	/// <summary>
	/// Who a licence is registered to.
	/// </summary>
	public interface ILicenseOwner
	{
		string Name { get; }

		string Email { get; }

		string LicenseNumber { get; }
	}
}
