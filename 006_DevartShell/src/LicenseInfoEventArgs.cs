using System;

namespace Devart.Shell
{
	/// <summary>
	/// Whether the product now has a valid licence.
	/// </summary>
	public class LicenseInfoEventArgs : EventArgs
	{
		public LicenseInfoEventArgs (bool isLicensed)
		{
			IsLicensed = isLicensed;
		}

		public bool IsLicensed { get; }
	}
}
