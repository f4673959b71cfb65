/*
 * Carries a tool call's result text and, when it failed, the exception; Error defaults to null.
 */
namespace Devart.SytaTor.Copilot.Data
{
	using System;

	public class ToolCallResult
	{
		public string Result { get; }

		public Exception Error { get; }

		public ToolCallResult(string result, Exception error = null)
		{
			this.Result = result;
			this.Error    = error;
		}
	}
}
