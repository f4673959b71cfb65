using System;
using System.Linq;

namespace Devart.Shell.Core.Utils
{
	/// <summary>
	/// What a background operation's failure leaves behind: each error it wraps goes to the error provider given (the shell's
	/// exception handler without one); a cancellation reports nothing.
	/// </summary>
	public static class TaskUtils
	{
		public static void HandleException (Exception exception, IErrorProvider errorProvider, object sender)
		{
			Exception[] errors = exception is AggregateException aggregate ? aggregate.Flatten().InnerExceptions.ToArray() : new[] { exception };
			foreach (Exception error in errors.Where(e => !(e is OperationCanceledException)))
			{
				if (errorProvider != null)
					errorProvider.AddError(ErrorCategory.Error, error.Message, null, null);
				else
					ServiceManager.HandleException(sender, error);
			}
		}
	}
}
