using Devart.ComponentModel.Runtime;
using Licensing.ActivationResults;

namespace App.Activation
{
	/// <summary>
	/// The outcome of an activation: Success, or the LicenseException that stopped it.
	/// </summary>
	internal class ActivationResult : Result, IActivationResult
	{
		public static readonly ActivationResult Success = new ActivationResult();

		private readonly ErrorCode errorCode;

		private ActivationResult()
			: base(Severity.Success, "The product is activated.")
		{
			errorCode = ErrorCode.None;
		}

		public ActivationResult(LicenseException exception)
			: base(Severity.Error, exception.Message, exception)
		{
			errorCode = exception.ErrorCode;
		}

		public ErrorCode ErrorCode
		{
			get
			{
				return errorCode;
			}
		}

		/// <summary>
		/// Manual activation is offered when the server could not be reached or is not set.
		/// </summary>
		public bool CanActivateManually
		{
			get
			{
				return errorCode == ErrorCode.ServerUnavailable || errorCode == ErrorCode.ServerNotConfigured;
			}
		}
	}
}
