// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a sign-in, sign-out or licence check request.
namespace Devart.SytaTor.Copilot.Client
{
	public class LogInRequest
	{
		public string LicenseNumber { get; set; }

		public bool UserConsent { get; set; }
	}
}
