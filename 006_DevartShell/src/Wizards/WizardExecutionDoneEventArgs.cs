using System;

namespace Devart.Shell.Wizards
{
	/// <summary>
	/// The end of a wizard's work: the error that stopped it, if any, and whether it succeeded.
	/// </summary>
	public class WizardExecutionDoneEventArgs : EventArgs
	{
		public WizardExecutionDoneEventArgs(Exception error, bool success)
		{
			Error = error;
			Success = success;
		}

		public Exception Error { get; }

		public bool Success { get; }
	}
}
