using Devart.Shell;

namespace Licensing
{
	/// <summary>
	/// Who a licence is registered to, as the licence carries it.
	/// </summary>
	internal sealed class LicenseOwner : ILicenseOwner
	{
		internal LicenseOwner(string name, string email, string licenseNumber)
		{
			Name = name;
			Email = email;
			LicenseNumber = licenseNumber;
		}

		public string Name { get; }

		public string Email { get; }

		public string LicenseNumber { get; }
	}
}
