/*
 * Activate returns a ProductLicense, Deactivate returns nothing, and GetStatus returns a
 * LisenseStatus.
 */
using Devart.LicensingService;
using Licensing2;

namespace Licensing.Service
{
	interface ILicenseService
	{
		ProductLicense Activate(ActivationRequest request);
		void Deactivate(LicenseDeactivationRequest request);
		LisenseStatus GetStatus(Devart.LicensingService.LicenseStatusRequest request);
	}
}
