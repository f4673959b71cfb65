/*
 * Initialize receives the product and store, which Start, Stop and SetLicenseType have no
 * parameter for.
 */
using Devart.Shell;
using Licensing.ProductStore;

namespace Licensing.ProductRegistration
{
	interface IProductSession
	{
		void Initialize(IProductInfo product, IProductStore store);
		void Start();
		void Stop();
		void SetLicenseType(App.Activation.LicenseType type, int value);
	}
}
