/*
 * Body of a request for more tokens: the licence number and an email.
 */
namespace Devart.SytaTor.Copilot.Client
{
	public class QueryMoreTokensRequest
	{
		public string LicenseNumber { get; set; }

		public string Email { get; set; }
	}
}
