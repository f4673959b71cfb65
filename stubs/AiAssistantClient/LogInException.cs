// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a refused or failed sign-in.
using System;

namespace Devart.SytaTor.Copilot.Client
{
	public class LogInException : Exception
	{
		public LogInException(LogInErrorCode errorCode)
			: this(errorCode, errorCode.ToString())
		{
		}

		public LogInException(LogInErrorCode errorCode, string message)
			: base(message)
		{
			ErrorCode = errorCode;
		}

		public LogInErrorCode ErrorCode { get; }
	}
}
