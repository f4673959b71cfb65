/*
 * Returns a LisenseStatus synchronously and takes the license number before the serial number.
 */
using Devart.LicensingService;
using Devart.Shell;


namespace Licensing.StatusQueries
{
	interface IStatusQuery
	{
		LisenseStatus GetStatus(App.Activation.LicenseContext2 app, IProductInfo product, string licenseNumber, string serialNumber);
	}
}
