/*
 * Answer of the licence check: the licences the service returns.
 */
namespace Devart.SytaTor.Copilot.Data
{
	public class LicenseStatusResult
	{
		public Devart.SytaTor.Copilot.Client.License[] Licenses { get; set; }
	}
}
