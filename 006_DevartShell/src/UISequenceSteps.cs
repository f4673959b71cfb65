using System;

namespace Devart.Shell
{
	/// <summary>
	/// What a wizard page is in the wizard's sequence: which buttons it offers (Next, Finish, going back) and the step it
	/// stands for.
	/// </summary>
	[Flags]
	public enum UISequenceSteps
	{
		None = 0,
		Required = 1,
		Next = 2,
		Finish = 4,
		AllowPrev = 8,
		AllowFinish = 16,
		Executing = 32,
		Progress = 64,
		Result = 128,
		PostConfiguration = 256,
		PreviewScript = 512,
		SelectTargetItems = 1024,
		SetupSynchornizationSummary = 2048,
		ShowOptions = 4096,
		SynchronizationOptions = 8192
	}
}
