/*
 * Sign-in failure carrying a LogInErrorCode. When no message is given, the message is the code's
 * name, for example "InvalidLicenseNumber".
 */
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
