/*
 * One licence as returned by the licence check: number, product, edition, expiry, holder's name,
 * trial flag and consent flag.
 */
using System;

namespace Devart.SytaTor.Copilot.Client
{
	public class License
	{
		public string LicenseNumber { get; set; }

		public string Product { get; set; }

		public string Edition { get; set; }

		public DateTime ExpiryDate { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }

		public bool IsTrial { get; set; }

		public bool IsUserConsent { get; set; }
	}
}
