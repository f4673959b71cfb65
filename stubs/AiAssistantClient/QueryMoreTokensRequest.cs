// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a request for more tokens.
namespace Devart.SytaTor.Copilot.Client
{
	public class QueryMoreTokensRequest
	{
		public string LicenseNumber { get; set; }

		public string Email { get; set; }
	}
}
