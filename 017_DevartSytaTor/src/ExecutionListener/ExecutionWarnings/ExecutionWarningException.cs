/*
 * Carries, besides its message, the name of the warning rule and the category id it was raised
 * for. ExecutionWarningsManager catches it from the parser and uses RuleName to drop the rule when
 * the user hides the warning.
 */
using System;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.ExecutionListener.ExecutionWarnings
{
	public class ExecutionWarningException : Exception
	{
		private readonly string ruleName;
		private readonly Guid categoryId;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExecutionWarningException(string message, string ruleName, Guid categoryId)
			: base(message)
		{
			this.ruleName = ruleName;
			this.categoryId = categoryId;
		}

		public string RuleName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return ruleName; }
		}

		public Guid CategoryId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return categoryId; }
		}
	}
}
