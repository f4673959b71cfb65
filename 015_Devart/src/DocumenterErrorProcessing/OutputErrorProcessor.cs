using System;
using Devart.Shell;

namespace DocumenterErrorProcessing
{
	/// <summary>
	/// Reports errors on the output's error stream (the command line).
	/// </summary>
	internal class OutputErrorProcessor : ErrorProcessor
	{
		private readonly IOutput output;

		public OutputErrorProcessor(IOutput output)
		{
			this.output = output;
		}

		protected override void Report(Exception ex, ErrorCategory category)
		{
			output.WriteError(ex.Message);
		}
	}
}
