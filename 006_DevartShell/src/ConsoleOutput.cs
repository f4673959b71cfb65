using System;
using System.IO;

namespace Devart.Shell
{
	/// <summary>
	/// Writes a command-line run's messages to standard output and its errors to standard error.
	/// </summary>
	public class ConsoleOutput : IOutput
	{
		private readonly TextWriter output;
		private readonly TextWriter error;

		public ConsoleOutput ()
			: this(Console.Out, Console.Error)
		{
		}

		public ConsoleOutput (TextWriter output, TextWriter error)
		{
			this.output = output;
			this.error = error;
		}

		public void Write (string text)
		{
			output.Write(text);
		}

		public void WriteMessage (string message)
		{
			output.WriteLine(message);
		}

		public void WriteProgress (string message, string name)
		{
			output.WriteLine(message);
		}

		public void WriteError (string message)
		{
			error.WriteLine(message);
		}
	}
}
