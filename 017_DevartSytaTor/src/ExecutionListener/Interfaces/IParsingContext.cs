using System;

namespace Devart.SytaTor.ExecutionListener.Interfaces
{
	/// <summary>
	/// One check of a script: its text, provider and connection category, the options holding the active rules, and
	/// whether warnings are suppressed at the current point of the script.
	/// </summary>
	internal interface IParsingContext
	{
		string Text { get; }

		Guid ProviderId { get; }

		Guid CategoryId { get; }

		IExecutionWarningsOptions Options { get; }

		bool IgnoreWarnings { get; set; }
	}
}
