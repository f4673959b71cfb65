/*
 * Static entry points for license login, logout and license checks: each call resolves the client
 * factory from the given container, creates a new login client and sends it a request carrying the
 * license number.
 */
using System;
using System.Threading.Tasks;

using Devart.SytaTor.Copilot.Client;
using Devart.SytaTor.Copilot.Data;
using Devart.Shell;

namespace Devart.SytaTor.Copilot
{
	internal static class CopilotService
	{
		/// <summary>
		/// Only login sends the user's consent flag; logout and the license check send just the
		/// license number.
		/// </summary>
		public static Task<LogInResult> LoginAsync(IIocContainer container, string licenseNumber, bool userConsent) =>
			container.Resolve<AiAssistantClientFactory>().CreateLoginClient().LoginAsync(
				new LogInRequest
				{
					LicenseNumber = licenseNumber,
					UserConsent = userConsent
				});
		public static Task<LogInResult> LogoutAsync(IIocContainer container, string licenseNumber) =>
			container.Resolve<AiAssistantClientFactory>().CreateLoginClient().LogoutAsync(new LogInRequest{LicenseNumber = licenseNumber});
		public static Task<Devart.SytaTor.Copilot.Data.LicenseStatusResult> CheckLicenseAsync(IIocContainer container, string licenseNumber) =>
			container.Resolve<AiAssistantClientFactory>().CreateLoginClient().CheckLicenseAsync(new LogInRequest {LicenseNumber = licenseNumber});
	}
}
