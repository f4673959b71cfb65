/*
 * Event arguments that carry a single SyntaxException to an event's handlers.
 */
using System;

namespace Devart.SytaTor.Parser
{
	public class SyntaxErrorEventArgs : EventArgs
	{
		public SyntaxErrorEventArgs(SyntaxException exception)
		{
			Exception = exception;
		}

		public SyntaxException Exception { get; }
	}
}
