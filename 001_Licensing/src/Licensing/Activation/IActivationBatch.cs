/*
 * Declares batch activation, which returns an array of per-product license results and reports
 * each product through a progress callback.
 */
using System;
using System.Threading;
using Devart.ComponentModel.Runtime;
using Devart.Shell;
using Licensing.Results;

namespace Licensing.Activation
{
	internal interface IActivationBatch
	{
		/// <summary>
		/// Takes licenseNumber before serialNumber, the reverse of IActivationNotifier.Activate, so
		/// check the order when forwarding arguments.
		/// </summary>
		IProductLicenseResult[] ActivateProducts(App.Activation.LicenseContext2 app, IProductInfo product, string licenseNumber, string serialNumber,
			Action<IProductInfo> onProgressChanged, bool displayMessagesWhenValidatedOnStart, CancellationToken cts);
	}
}
