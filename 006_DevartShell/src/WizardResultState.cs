using System;

namespace Devart.Shell
{
	/// <summary>
	/// Flags of how a wizard ended: Success (OK) when its work ran through; Error (Failed) and UserCanceled (Aborted) are
	/// added by the run; Cancel when the wizard was closed before its work ran.
	/// </summary>
	[Flags]
	public enum WizardResultState
	{
		Success = 0,
		OK = Success,
		Error = 1,
		Failed = Error,
		UserCanceled = 2,
		Aborted = UserCanceled,
		Cancel = 4
	}
}
