/*
 * Keeps a CurrentStatus and a StatusChanged event; LoginForLicense returns a status as a Task and
 * takes serialNumber before licenseNumber.
 */
using Devart.LicensingService;
using Devart.Shell;
using System;
using System.Threading.Tasks;

namespace Licensing.StatusTracking
{
	interface IStatusProvider
	{
		Task<LisenseStatus> LoginForLicense(App.Activation.LicenseContext2 app, IProductInfo product, string serialNumber, string licenseNumber);
		void Reload();
		LisenseStatus CurrentStatus { get; }
		event EventHandler<App.Activation.LisenseStatusChangedEventArgs> StatusChanged;
	}
}
