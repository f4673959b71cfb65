// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): the AI licences the service knows for a licence number.
namespace Devart.SytaTor.Copilot.Data
{
	public class LicenseStatusResult
	{
		public Devart.SytaTor.Copilot.Client.License[] Licenses { get; set; }
	}
}
