// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): why sign-in failed.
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
