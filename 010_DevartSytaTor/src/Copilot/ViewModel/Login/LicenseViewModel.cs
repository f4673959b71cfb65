/*
 * Presents one LicenseModel in a license list. It passes through the model's fields, formats the
 * expiry as a short date in the current culture and picks an active or expired status text.
 */
using System.ComponentModel;
using Devart.SytaTor.Copilot.Data;

namespace Devart.SytaTor.Copilot.ViewModel.Login
{
	public class LicenseViewModel
	{
		private readonly LicenseModel _license;

		public LicenseViewModel(LicenseModel license)
		{
			_license = license;
		}

		public LicenseModel License => _license;

		public bool IsTrial => License.IsTrial;

		public string LicenseType => License.LicenseType;

		public string LicenseNumber => License.LicenseNumber;

		public string ExpiryDate => License.ExpiryDate.ToShortDateString();

		public bool IsExpired => License.IsExpired;

		public string StatusText => IsExpired ? CopilotSR.SelectLicenseViewExpired : CopilotSR.SelectLicenseViewActive;

		/// <summary>
		/// Expired licenses cannot be selected.
		/// </summary>
		public bool IsSelectable => !IsExpired;
	}
}
