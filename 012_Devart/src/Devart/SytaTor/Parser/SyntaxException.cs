using System;
using Devart.Shell;

namespace Devart.SytaTor.Parser
{
	/// <summary>
	/// A place in the text the parser could not read, and why.
	/// </summary>
	public class SyntaxException : Exception
	{
		public SyntaxException(string message, TextSpan textSpan)
			: base(message)
		{
			TextSpan = textSpan;
		}

		public TextSpan TextSpan { get; }
	}
}
