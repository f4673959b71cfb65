/*
 * Exposes license details through get-only properties, such as numbers, edition, both license
 * types, expiry, hardware ID and owner; Refresh is its only method.
 */
using System;
using Devart.Shell;

namespace Licensing.Contracts
{
	internal interface ILicenseInfo2
	{
		string SerialNumber { get; }
		string LicenseNumber { get; }
		bool Licensed { get; }
		string Edition { get; }
		App.Activation.LicenseType Type { get; }
		App.Activation.LicenseType AnalyticsLicenseType { get; }
		bool EvaluationEnabled { get; }
		DateTime? ExpirationDate { get; }
		bool IsExpired { get; }
		string HardwareID { get; }
		ILicenseOwner Owner { get; }
		void Refresh();
	}
}
