/*
 * Event arguments that carry one exception, set in the constructor and read-only afterwards.
 */
namespace Devart.SytaTor.Copilot.Services
{
	using System;

	internal class ExceptionEventArgs : EventArgs
	{
		private readonly Exception exception;

		public ExceptionEventArgs(Exception exception)
		{
			this.exception = exception;
		}

		public Exception Exception
		{
			get
			{
				return exception;
			}
		}
	}
}
