using System;

namespace Devart.Shell
{
	/// <summary>
	/// The licence state of the product; ValidateLicense reads it anew.
	/// </summary>
	public interface ILicenseInfo
	{
		string HardwareId { get; }

		bool EvaluationEnabled { get; }

		ILicenseOwner Owner { get; }

		bool Licensed { get; }

		string EvaluationText { get; }

		string Edition { get; }

		DateTime? ExpirationDate { get; }

		bool IsExpired { get; }

		string Type { get; }

		string AnalyticsLicenseType { get; }

		void ValidateLicense(bool showExpiredForm = true);
	}
}
