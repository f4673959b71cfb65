using System;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.ExecutionListener.ExecutionWarnings
{
	/// <summary>
	/// Raised by a parser when a script breaks a rule; RuleName identifies the rule so the user can
	/// mute it.
	/// </summary>
	public class ExecutionWarningException : Exception
	{
		private readonly string ruleName;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExecutionWarningException(string message, string ruleName)
			: base(message)
		{
			this.ruleName = ruleName;
		}

		public string RuleName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return ruleName; }
		}
	}
}
