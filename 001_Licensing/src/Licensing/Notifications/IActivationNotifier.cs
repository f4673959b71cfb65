/*
 * Activates a product and raises Activated; one overload adds a cancellation token and an
 * error-message flag, the other takes neither, and both take serialNumber before licenseNumber.
 */
using Devart.Shell;
using Licensing.ActivationResults;
using System;
using System.Threading;

namespace Licensing.Notifications
{
	interface IActivationNotifier
	{
		IActivationResult Activate(App.Activation.LicenseContext2 app, IProductInfo product, string serialNumber, string licenseNumber, CancellationToken cts, bool showErrorMessage);
		IActivationResult Activate(App.Activation.LicenseContext2 app, IProductInfo product, string serialNumber, string licenseNumber);

		event EventHandler<App.Activation.ProductActivatedEventArgs> Activated;
	}
}
