/*
 * Event data carrying the errors that a change to the error list concerns.
 */
using System;
using System.Collections.Generic;

namespace Devart.Shell
{
	public class ErrorListEventArgs : EventArgs
	{
		public ErrorListEventArgs (IList<IError> errors)
		{
			Errors = errors;
		}

		public IList<IError> Errors { get; }
	}
}
