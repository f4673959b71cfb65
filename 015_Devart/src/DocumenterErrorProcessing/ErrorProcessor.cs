using System;
using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor.Documenter;

namespace DocumenterErrorProcessing
{
	/// <summary>
	/// Reports the server errors met while the repository is read, each message once until Reset; in Continue mode
	/// reading goes on after an error, in Stop mode it ends.
	/// </summary>
	internal abstract class ErrorProcessor
	{
		private readonly HashSet<string> reported = new HashSet<string>();

		private ErrorHandlingMode mode = ErrorHandlingMode.Continue;

		public ErrorHandlingMode GetMode()
		{
			return mode;
		}

		public void SetMode(ErrorHandlingMode value)
		{
			mode = value;
		}

		public void Reset()
		{
			reported.Clear();
		}

		public bool ProcessException(Exception ex, ErrorCategory category)
		{
			if (reported.Add(ex.Message))
			{
				Report(ex, category);
			}
			return mode == ErrorHandlingMode.Continue;
		}

		protected abstract void Report(Exception ex, ErrorCategory category);
	}
}
