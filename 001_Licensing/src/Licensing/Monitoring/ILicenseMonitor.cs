/*
 * A disposable source of LicenseChanged events with a settable Enabled switch.
 */
using System;

namespace Licensing.Monitoring
{
	interface ILicenseMonitor : IDisposable
	{
		bool Enabled { get; set; }
		event EventHandler<App.Activation.LicenseChangedEventArgs> LicenseChanged;
	}
}
