/*
 * Body of the sign-in, sign-out and licence-check calls; the licence number must not be empty.
 */
namespace Devart.SytaTor.Copilot.Client
{
	public class LogInRequest
	{
		public string LicenseNumber { get; set; }

		public bool UserConsent { get; set; }
	}
}
