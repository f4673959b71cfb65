/*
 * Sign-in error codes; CopilotChatClient parses the service's ErrorCode text into these by name.
 */
namespace Devart.SytaTor.Copilot.Client
{
	public enum LogInErrorCode
	{
		Unknown,
		InvalidLicenseNumber,
		SubscriptionExpired,
		TrialExpired,
		NetworkError,
		TrialStartFailure,
		ServerUnavailable,
		ExpiredTrial,
		ExpiredLicense
	}
}
