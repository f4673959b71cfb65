using System;

namespace Devart.Shell
{
	/// <summary>
	/// How far a wizard's work is (0 to 100) and the step it is at.
	/// </summary>
	public class WizardProgressEventArgs : EventArgs
	{
		public WizardProgressEventArgs(int percent, string step)
		{
			Percent = percent;
			Step = step;
		}

		public int Percent { get; }

		public string Step { get; }
	}
}
