/*
 * Turns sign-in outcomes into Result objects. There is one shared success value, and an error
 * result built from a LogInException, whose error code picks a localized message. Only network
 * errors also pass the exception on to the base Result.
 */
namespace Devart.SytaTor.Copilot.Data
{
	using Devart.ComponentModel.Runtime;
	using Devart.SytaTor.Copilot.Client;
	using DR = Devart.SytaTor.CopilotSR;
	using PR = Devart.SytaTor.SR;
	using System;

	public class SignInResult : Result
	{
		public new static readonly SignInResult Success = new SignInResult(Severity.Success, DR.SuccessfulLoginStatus);

		/// <summary>
		/// For NetworkError the base gets the exception and true as its last two arguments; every
		/// other code gets null and false, so only the mapped text goes with the result.
		/// </summary>
		public SignInResult(LogInException error)
			: base(Severity.Error, GetMessage(error), (RequiresDetailedMessage(error.ErrorCode) ? ((Exception)error) : null), RequiresDetailedMessage(error.ErrorCode))
		{
		}

		private SignInResult(Severity severity, string description)
			: base(severity, description, null, true)
		{
		}
		
		private static string GetMessage(LogInException error)
		{
			switch (error.ErrorCode)
			{
				case LogInErrorCode.InvalidLicenseNumber:
					return DR.AuthenticatorErrorInvalidLicenseNumber;
				case LogInErrorCode.SubscriptionExpired:
					return DR.AuthenticatorErrorSubscriptionExpired;
				case LogInErrorCode.TrialExpired:
					return DR.AuthenticatorErrorTrialExpired;
				case LogInErrorCode.NetworkError:
					return DR.AuthenticatorErrorServerConnectionFailure;
				case LogInErrorCode.TrialStartFailure:
					return DR.AuthenticatorErrorTrialStartFailure;
				case LogInErrorCode.ServerUnavailable:
					return PR.ProductActivationCannotFindServer;
				// Any code not listed above gets the generic server-internal-error text.
				default:
					return DR.AuthenticatorErrorServerInternalError;
			}
		}
		
		private static bool RequiresDetailedMessage(LogInErrorCode code)
		{
			return code == LogInErrorCode.NetworkError;
		}
	}
}
